/*
 * Describes one spawned monster: its identity copied from a MonsterTable row, its level, hit
 * points, gold reward and boss flags, plus per-battle state such as order index, wait-for-boss
 * flag, position and linked character. setData overwrites the table-derived fields and the rewards
 * in one call. The battle-state fields are set separately through properties and are kept through
 * a later setData. remove clears only the character link, the table reference and the gold-monster
 * flag.
 */
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class MonsterData
	{
        private string m_szName = string.Empty;
        private int m_eMonsterType;
        private string m_szResourceName = string.Empty;
        private MonsterTable m_pTable;

        private int m_nResourceIndex;
        private int m_nLevel;
        /// <summary>
        /// Hit points start at 100 until setData or the Hp setter replaces them.
        /// </summary>
        private double m_dHp = 100;
        private bool m_bBoss;

        private double m_dCash;
        private double m_dGold;
        private int m_nMonsterOrderIndex;
        private bool m_bWaitBoss;
        private CharacterData m_pCharacterData;
        private Vector3 m_vPosition;
        private bool m_bMiniBoss;

        private bool m_bGoldMonster;

        public void setData(MonsterTable pTable, double dHp, double dGold, int nLevel = 1, bool bMiniBoss = false, bool bBoss = false, bool bGoldMonster = false)
        {
            // The monster type is taken from the table row's Index.
            m_eMonsterType = pTable.Index;
            m_szName = pTable.Name;
            m_szResourceName = pTable.Resource_Name;
            m_nResourceIndex = pTable.Resource_Index;
            m_nLevel = nLevel;
            m_bBoss = bBoss;
            m_bMiniBoss = bMiniBoss;

            // Cash is always reset to 0 here and has no setter, so Cash reads 0 after every
            // setData.
            m_dCash = 0;
            m_dGold = dGold;
            m_dHp = dHp;
            m_bGoldMonster = bGoldMonster;
        }

        public double Hp { get { return m_dHp; } set { m_dHp = value; } }

        public double Gold { get { return m_dGold; } }
        public double Cash { get { return m_dCash; } }

        public int Level { get { return m_nLevel; } }
        public bool isBoss { get { return m_bBoss; } }
        public bool isMiniBoss { get { return m_bMiniBoss; } set { m_bMiniBoss = value; } }
        public int MonsterType { get { return m_eMonsterType; } }

        public string Name { get { return m_szName; } }
        public string ResourceName { get { return m_szResourceName; } }
        public int ResourceIndex { get { return m_nResourceIndex; } }

        public Vector3 Position { get { return m_vPosition; } set { m_vPosition = value; } }

        public bool isGoldMonster { get { return m_bGoldMonster; } }

        public int MonsterOrderIndex { get { return m_nMonsterOrderIndex; } set { m_nMonsterOrderIndex = value; } }

        public bool isWaitBoss { get { return m_bWaitBoss; } set { m_bWaitBoss = value; } }

        public CharacterData CharacterData { get { return m_pCharacterData; } set { m_pCharacterData = value; } }

        public void remove()
        {
            m_bGoldMonster = false;
            m_pCharacterData = null;
            m_pTable = null;
        }
    };

    /// <summary>
    /// Row type with public fields, marked serializable so Unity's serializer can fill it.
    /// </summary>
    [System.Serializable]
	public class MonsterTable
	{
        public int Index;
        public string Name;
        public string Resource_Name;
        public int Resource_Index;
        public string Desc;
    }
}
