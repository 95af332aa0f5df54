/*
 * Read-only view over one CharacterTable row. setTable attaches the row, the properties read from
 * it, and remove detaches it. After remove, any property access throws NullReferenceException
 * until setTable is called again.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class CharacterData
    {
        CharacterTable m_pCharacterTable;

        public CharacterData()
        { }

        /// <summary>
        /// Must run before any property is read, since every property dereferences the stored row.
        /// </summary>
        public void setTable(CharacterTable pCharacterData)
        {
            m_pCharacterTable = pCharacterData;
        }

        #region Property
        public int Index
        {
            get { return m_pCharacterTable.Index; }
        }

        public string Name
        {
            get { return m_pCharacterTable.Name; }
        }

        public string ResourceName
        {
            get { return m_pCharacterTable.Resource_Name; }
        }
        public string Desc
        {
            get { return m_pCharacterTable.Desc; }
        }

        public float InitPositionX
        {
            get { return m_pCharacterTable.Init_Position_X; }
        }

        public float InitPositionY
        {
            get { return m_pCharacterTable.Init_Position_Y; }
        }

        public int AttackFrame
        {
            get { return m_pCharacterTable.Attack_Frame; }
        }

        public float AttackRange
        {
            // The raw range is multiplied by Scale; e.g. Attack_Range 2 with Scale 1.5 returns 3,
            // while the Scale property returns Scale unmodified.
            get { return m_pCharacterTable.Attack_Range * m_pCharacterTable.Scale; }
        }

        public float Scale
        {
            get { return m_pCharacterTable.Scale; }
        }

        #endregion

        public void remove()
        {
            m_pCharacterTable = null;
        }
    }
}
