/*
 * Represents one sub-stage of a main stage, backed by a StageTable row. It supplies the table's
 * background, road, boss and monster ids. It picks a random monster line-up once and caches it,
 * and it builds the list of map segments for the sub-stage. setData must run before any
 * table-backed property is read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class StageData
    {
        private StageTable m_pStageTable;

        private string m_szStageName;

        private int m_nMainIndex;
        private int m_nSubIndex;
        private int[] m_pMonsterList;

        public StageData()
        {
        }

        public void setData(StageTable pTable, int nMainIndex, int nSubIndex)
        {
            m_pStageTable = pTable;
            m_nMainIndex = nMainIndex;
            m_nSubIndex = nSubIndex;

            m_szStageName = m_pStageTable.StageName;
        }

        public string stageName { get { return m_szStageName; } }
        public int MainIndex { get { return m_nMainIndex; } set { m_nMainIndex = value; } }
        public int SubIndex { get { return m_nSubIndex; } }
        public int BgIndex { get { return m_pStageTable.BgResource; } }
        public int RoadIndex { get { return m_pStageTable.RoadResource; } }
        /// <summary>
        /// Only sub-index 8 counts as the last map.
        /// </summary>
        public bool isLastMap { get { return m_nSubIndex == 8; } }
        public int[] MonsterList
        {
            get
            {
                if (m_pMonsterList != null)
                    return m_pMonsterList;

                // Nine slots are filled from index 1, and slot 0 stays 0. Because the duplicate
                // check also covers slot 0, a table monster id of 0 is never chosen.
                m_pMonsterList = new int[9];

                int nCount = 1;

                int nRandom = UnityEngine.Random.Range(0, m_pStageTable.Monster.Length);
                bool bCheck = false;

                // Repeats random draws until eight distinct ids are placed, so the table needs at
                // least eight distinct nonzero ids for the loop to end.
                while (true)
                {
                    bCheck = true;
                    nRandom = UnityEngine.Random.Range(0, m_pStageTable.Monster.Length);

                    for (int j = 0; j < nCount; j++)
                    {
                        if (m_pMonsterList[j] == m_pStageTable.Monster[nRandom])
                        {
                            bCheck = false;
                            break;
                        }
                    }

                    if (bCheck)
                    {
                        m_pMonsterList[nCount] = m_pStageTable.Monster[nRandom];
                        nCount++;

                        if (nCount >= 9) break;
                    }
                }

                return m_pMonsterList;
            }
        }
        
        /// <summary>
        /// Requires the MiniBoss array to have an entry at this sub-index.
        /// </summary>
        public int MiniBoss { get { return m_pStageTable.MiniBoss[m_nSubIndex]; } }
        public int CastleBoss { get { return m_pStageTable.CastleBoss; } }
        public int StageBoss { get { return m_pStageTable.StageBoss; } }

        /// <summary>
        /// Builds floor 0, a random up or down connector, floor 1 and another connector. The last
        /// connector is skipped on the last map, giving three segments instead of four. Connectors
        /// carry floor index -1.
        /// </summary>
        public List<MapData> getMapDataList()
        {
            List<MapData> pList = new List<MapData>();

            for (int i = 0; i < 2; i++)
            {
                pList.Add(new MapData(this, E_MAP_TYPE.E_FLOOR, i));


                if (i == 1 && isLastMap)
                    continue;

                int nValue = UnityEngine.Random.Range(0, 2);

                if (nValue == 0)
                {
                    pList.Add(new MapData(this, E_MAP_TYPE.E_FLOOR_DOWN, -1));
                }
                else
                {
                    pList.Add(new MapData(this, E_MAP_TYPE.E_FLOOR_UP, -1));
                }
            }

            return pList;
        }

        public void remove()
        {
            m_pStageTable = null;
            m_pMonsterList = null;
        }
    }

}
