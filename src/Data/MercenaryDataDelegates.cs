/*
 * Callback types for mercenary events; the skill and upgrade callbacks pass the mercenary record,
 * while the buy callback passes nothing.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.data
{
	public delegate void onMercenaryLearnSkill(MercenaryData pMercenaryData);
	public delegate void onUpgradeMercenaryData(MercenaryData pMercenaryData);
	public delegate void onBuyMercenaryData();
}
