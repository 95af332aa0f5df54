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
	/// Buy, start and end of an ability all pass the elf record concerned.
	/// </summary>
	public delegate void onBuyElfData(ElfData pElfData);
	public delegate void onStartElfAbility(ElfData pElfData);
	public delegate void onEndElfAbility(ElfData pElfData);
}
