/*
 * Builds the ally and enemy character lists from the loaded data table and looks characters up by
 * resource name. init wraps each CharacterTable row in a CharacterData, appends it to the list and
 * records its list position in the matching dictionary. getCharData and getCharEnemyData then
 * index the list through that dictionary. List positions also matter outside this class, because
 * ElfDataManager picks characters by position in CharacterList. remove detaches every
 * CharacterData and drops both lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.alrivex.battlecat.data
{
    public class CharacterDataManager
    {
        List<CharacterData> m_pCharacterList = null;            // 아군
        List<CharacterData> m_pCharacterEnemyList = null;       // 적

        // Character Resource Dictionary
        Dictionary<string, int> m_pCharAccessKeyList = null;    // 아군
        Dictionary<string, int> m_pEnemyAccessKeyList = null;   // 적
        
        public CharacterDataManager()
        { }

        public void init()
        {
            m_pCharAccessKeyList = new Dictionary<string, int>();
            m_pEnemyAccessKeyList = new Dictionary<string, int>();

            m_pCharacterList = new List<CharacterData>();
            CharacterTable[] tables = DataTableManager.getInstance().dataTable.Character;
            for (int i = 0; i < tables.Length; ++i)
            {
                CharacterData pCharacter = new CharacterData();
                pCharacter.setTable(tables[i]);
                m_pCharacterList.Add(pCharacter);
                // Keyed by ResourceName, so a duplicate name overwrites the earlier entry: only
                // the later row is reachable by name, though both rows stay in the list.
                m_pCharAccessKeyList[pCharacter.ResourceName] = i;
            }

            m_pCharacterEnemyList = new List<CharacterData>();
            CharacterTable[] tableEnemyList = DataTableManager.getInstance().dataTable.CharacterEnemy;
            for (int i = 0; i < tableEnemyList.Length; ++i)
            {
                CharacterData pCharacter = new CharacterData();
                pCharacter.setTable(tableEnemyList[i]);
                m_pCharacterEnemyList.Add(pCharacter);
                m_pEnemyAccessKeyList[pCharacter.ResourceName] = i;
            }
        }
        
        public CharacterData getCharData(string szId)
        {
            // An unknown id makes the dictionary indexer throw KeyNotFoundException; calling this
            // before init fails on the null dictionary.
            return CharacterList[m_pCharAccessKeyList[szId]];
        }

        public CharacterData getCharEnemyData(string szId)
        {
            return CharacterEnemyList[m_pEnemyAccessKeyList[szId]];
        }

        public List<CharacterData> CharacterList
        {
            get { return m_pCharacterList; }
        }

        public List<CharacterData> CharacterEnemyList
        {
            get { return m_pCharacterEnemyList; }
        }

        /// <summary>
        /// Each CharacterData is detached before its list is cleared and nulled, so init must run
        /// again before any further lookup.
        /// </summary>
        public void remove()
        {
            if (m_pCharacterEnemyList != null)
            {
                for (int i = 0; i < m_pCharacterEnemyList.Count; ++i)
                {
                    if (m_pCharacterEnemyList[i] != null)
                    {
                        m_pCharacterEnemyList[i].remove();
                    }
                }
                m_pCharacterEnemyList.Clear();
                m_pCharacterEnemyList = null;
            }
            
            if (m_pCharacterList != null)
            {
                for (int i = 0; i < m_pCharacterList.Count; ++i)
                {
                    if (m_pCharacterList[i] != null)
                    {
                        m_pCharacterList[i].remove();
                    }
                }
                m_pCharacterList.Clear();
                m_pCharacterList = null;
            }
        }
    }
}
