using UnityEngine;
using com.alrivex.battlecat.common;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.net;
using com.alrivex.battlecat.network;

namespace com.alrivex.battlecat.data
{
	/// <summary>
	/// Passes the changed treasure record.
	/// </summary>
	public delegate void onUpdateTreasureData(TreasureData pData);
}
