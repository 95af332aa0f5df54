/*
 * Marks itself as a missile unit in Awake. setDamage, setTarget and action have empty bodies, so
 * the unit neither moves nor deals damage, and m_pTarget stays unset.
 */
using com.alrivex.battlecat.data;
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class MissileUnit : BaseUnit
    {
        public E_MISSILE_TYPE m_MissileType;
        private MonsterUnit m_pTarget;

        public MissileUnit()
            : base()
        { }

        private void Awake()
        {
            m_eUnitType = E_UNIT_TYPE.E_MISSILE;
        }

        public void setDamage(double dDamage) { }

        public void setTarget(MonsterUnit pMonsterUnit) { }

        public override void action(float fElapsed) { }
    }
}
