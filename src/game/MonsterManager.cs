/*
 * Monster lifecycle states, plus callback types that pass a monster, a mercenary or a base unit to
 * subscribers.
 */
using UnityEngine;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
	public enum E_MONSTER_STATE{
		E_IDLE,
		E_ATTACK,
		E_DIE,
		E_REMOVE,
	}

	public delegate void onRemoveMonsterUnit(MonsterUnit pMonsterUnit);
	/// <summary>
	/// The parameter is typed as BaseUnit rather than a hero type.
	/// </summary>
	public delegate void onFindMonster(BaseUnit pHeroUnit);
	public delegate void onDieMonsterUnit(MonsterUnit pMonsterUnit);

	public delegate void onChangeMercenaryUnit(MercenaryUnit pUnit);
}
