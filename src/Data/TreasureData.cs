/*
 * Wraps one Treasure table row together with the player's level in it, and turns the level into a
 * bonus value that other managers read as a percentage. setLevel notifies the onUpdateData
 * listener, if one is set.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class TreasureData
    {
        public onUpdateData onUpdateData;

        private TreasureTable m_pTable;
        private int m_nLevel;

        public TreasureData()
        {
        }

        public void setTable(TreasureTable pTable)
        {
            m_pTable = pTable;
        }

        public void setLevel(int nLevel)
        {
            m_nLevel = nLevel;

            if (onUpdateData != null)
            {
                onUpdateData();
            }
        }

        public int Index { get { return m_pTable.Index; } }
        public string Name { get { return m_pTable.Name; } }
        public int Level { get { return m_nLevel; } }

        public float ValueLevel0 { get { return m_pTable.Value01; } }
        /// <summary>
        /// Value is 0 at level 0, then Value01 plus Value02 for each level above 1: with Value01 5
        /// and Value02 2, level 3 gives 9.
        /// </summary>
        public float Value { get { if (m_nLevel == 0) return 0; return m_pTable.Value01 + m_pTable.Value02 * (m_nLevel - 1); } }
        public float IncreaseValue { get { return m_pTable.Value02; } }
        /// <summary>
        /// This gives the value at the next level, so from level 0 it gives Value01.
        /// </summary>
        public float NextValue { get { if (m_nLevel == 0) return m_pTable.Value01; return Value + m_pTable.Value02; } }

        public string Desc { get { return m_pTable.Desc; } }
        /// <summary>
        /// Level_Lock is the maximum level; reaching or passing it counts as max.
        /// </summary>
        public bool isMaxLevel { get { return m_nLevel >= m_pTable.Level_Lock; } }

        public int Type { get { return m_pTable.Type; } }

        public void remove()
        {
            onUpdateData = null;
            m_pTable = null;
        }
    }
}
