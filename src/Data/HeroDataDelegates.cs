/*
 * Delegate types for callbacks that hand a subscriber a hero record or a mercenary record.
 */
using UnityEngine;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.data
{
	public delegate void onChangeHeroUnit(HeroData pData);
	public delegate void onCheckChangeJoin(MercenaryData pMercenaryData);
}
