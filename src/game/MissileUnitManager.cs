/*
 * Keeps no state; its constructor, init and action all have empty bodies.
 */
using com.alrivex.battlecat.data;
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class MissileUnitManager
    {
        public MissileUnitManager()
        { }

        public void init() { }

        public void action(float fElapsed) { }
    }
}
