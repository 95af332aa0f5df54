/*
 * Creates an ElfData for each Elf table row, links it to a character by list position, and saves
 * progress whenever an elf is bought. init must run after the character manager exists and before
 * setLocalData restores saved levels. The check methods roll a random chance for the elves at
 * positions 1 and 2 and start their skill. The properties expose the first four elves by fixed
 * position, so the table needs at least four rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.alrivex.battlecat.server;
namespace com.alrivex.battlecat.data
{
    public class ElfDataManager
    {
        public onStartElfAbility onStartElfAbility = null;
        public onEndElfAbility onEndElfAbility = null;

        List<ElfData> m_pElfDataList = null;

        public ElfDataManager()
        {
            
        }

        #region 초기화
        public void init()
        {
            // Repeated calls keep the existing list; only remove resets it.
            if (m_pElfDataList != null)
            {
                return;
            }

            m_pElfDataList = new List<ElfData>();

            ElfTable[] pTable = DataTableManager.getInstance().dataTable.Elf;
            for (int i = 0; i < pTable.Length; i++)
            {
                ElfData pElfData = new ElfData();
                pElfData.setTable(pTable[i]);

                // Resource_Index is a position in the ally CharacterList, with 0 meaning no
                // character.
                if (pTable[i].Resource_Index != 0)
                {
                    pElfData.CharacterData = GameDataManager.getInstance().characterDataManager.CharacterList[pTable[i].Resource_Index];
                }
                else
                {
                    pElfData.CharacterData = null;
                }

                pElfData.onBuyElfData += onBuyElfData;
                m_pElfDataList.Add(pElfData);
            }
        }

        public void setLocalData(int[] pElfList)
        {
            for (int i = 0; i < m_pElfDataList.Count; i++)
            {
                ElfData pElfData = m_pElfDataList[i];
                if (pElfData == null)
                {
                    continue;
                }

                // pElfList is read by the same position as the elf list and must have at least as
                // many entries.
                pElfData.setSaveData(pElfList[i]);
            }
        }
        #endregion

        public void checkElfAbilityMercenary()
        {
            ElfData pElfData = m_pElfDataList[1];
            if (pElfData.Level < 1)
            {
                return;
            }
            // Value(0) acts as a percent chance: the roll is uniform over 0 to 100, so a Value(0)
            // of 15 starts the skill on about 15% of calls. startSkill itself only acts when the
            // elf's table Index is 1.
            float fprop = UnityEngine.Random.Range(0f, 100f);
            if (fprop <= pElfData.Value(0))
            {
                pElfData.startSkill();
            }
        }

        public void checkElfAbilityTap()
        {
            ElfData pElfData = m_pElfDataList[2];
            if (pElfData.Level < 1)
            {
                return;
            }
            float fprop = UnityEngine.Random.Range(0f, 100f);
            if (fprop <= pElfData.Value(0))
            {
                pElfData.startSkill();
            }
        }

        /// <summary>
        /// Saves base and elf data both locally and to Firebase after every purchase.
        /// </summary>
        void onBuyElfData(ElfData pElfData)
        {
            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveElfData();

            Singleton<FirebaseServer>.Instance.SaveBaseData();
            Singleton<FirebaseServer>.Instance.SaveElfData();
        }

        #region 프로퍼티
        public ElfData SnowElf
        {
            get { return m_pElfDataList[0]; }
        }
        public ElfData MercenaryAttackElf
        {
            get { return m_pElfDataList[1]; }
        }
        public ElfData TapAttackElf
        {
            get { return m_pElfDataList[2]; }
        }
        public ElfData LevelElf
        {
            get { return m_pElfDataList[3]; }
        }

        public List<ElfData> ElfDataList
        {
            get { return m_pElfDataList; }
        }
        #endregion

        #region 제거
        public void remove()
        {
            onStartElfAbility = null;
            onEndElfAbility = null;

            if (m_pElfDataList != null)
            {
                for (int i = 0; i < m_pElfDataList.Count; ++i)
                {
                    if (m_pElfDataList[i] != null)
                    {
                        m_pElfDataList[i].remove();
                    }
                }
                m_pElfDataList.Clear();
                m_pElfDataList = null;
            }
        }
        #endregion
    }
}
