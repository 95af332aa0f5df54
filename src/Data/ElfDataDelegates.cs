using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.data
{
	/// <summary>
	/// A buy passes the elf record concerned.
	/// </summary>
	public delegate void onBuyElfData(ElfData pElfData);
}
