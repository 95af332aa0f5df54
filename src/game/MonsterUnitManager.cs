/*
 * Builds a stage's ten monster data entries, spawns MonsterUnit objects for them, and recycles
 * hidden units in a pool keyed by resource name. init must run first because it creates every
 * list. LoadResource then creates three tombstones and single shared castle and gold monster
 * units. Spawned units go into the update list, and all except waiting bosses also go into the
 * active list, whose first entry is the forward monster. A death takes a unit out of the active
 * list and pays gold. The end of its fall takes it out of the update list and returns it to the
 * pool.
 */
using UnityEngine;

using System.Collections.Generic;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
    public class MonsterUnitManager : MonoBehaviour
    {
        /// <summary>
        /// Every spawned unit that action updates each frame, whether alive, dying or falling.
        /// </summary>
        private List<MonsterUnit> m_pMonsterList;
        private List<MonsterData> m_pDataList;
        /// <summary>
        /// Targetable units in spawn order. Index 0 is the forward monster and the anchor for a
        /// waiting boss.
        /// </summary>
        private List<MonsterUnit> m_pActiveMonsterList = null;
        /// <summary>
        /// Hidden units ready for reuse, keyed by resource name. The shared castle unit is left out
        /// when remove returns units here, and gold monsters are never added.
        /// </summary>
        private Dictionary<string, List<MonsterUnit>> m_pDeactiveMonsterUnitList = null;

        private List<TombstoneUnit> m_pTombstoneList;
        /// <summary>
        /// Next tombstone to reuse, cycling through the three created by LoadTombstone.
        /// </summary>
        private int m_nCurrentTombstone;

        private CastleUnit m_pCastleUnit;
        private GoldMonsterUnit m_pGoldMonsterUnit;

        private StageDataManager m_pStageDataManager;
        private Transform m_pParent;
        private HeroUnit m_pLeaderUnit;

        private onResourceLoadComplete onResourceLoadComplete;

        private MonsterUnit m_pForwardMonster;

        /// <summary>
        /// Data slot for the next waiting boss. It cycles 0 to 8.
        /// </summary>
        private int m_nWaitBossIndex = 0;
        private MonsterUnit m_pWaitBossMonster;

        //method------------------------
        public MonsterUnitManager()
        {

        }

        public void init(Transform pParent, HeroUnit pLeaderUnit)
        {
            m_pParent = pParent;
            m_pLeaderUnit = pLeaderUnit;
            m_pMonsterList = new List<MonsterUnit>();
            m_pActiveMonsterList = new List<MonsterUnit>();
            m_pDeactiveMonsterUnitList = new Dictionary<string, List<MonsterUnit>>();
            m_pTombstoneList = new List<TombstoneUnit>();
            m_pStageDataManager = GameDataManager.getInstance().stageDataManager;
        }

        /// <summary>
        /// Creates the three hidden tombstones that setTombStone rotates through.
        /// </summary>
        private void LoadTombstone()
        {
            TombstoneUnit pTombstoneUnit = null;
            for (int i = 0; i < 3; i++)
            {
                pTombstoneUnit =  Instantiate(Resources.Load<TombstoneUnit>("Prefabs/game/unit/TombstoneUnit"));
                pTombstoneUnit.transform.SetParent(m_pParent);
                pTombstoneUnit.gameObject.SetActive(false);
                m_pTombstoneList.Add(pTombstoneUnit);
            }
        }

        /// <summary>
        /// Loads synchronously, so the completion callback runs before this method returns.
        /// </summary>
        public void LoadResource(onResourceLoadComplete pResourceLoadComplete)
        {
            onResourceLoadComplete = pResourceLoadComplete;
            // 비석
            LoadTombstone();

            m_pCastleUnit = GameObject.Instantiate(Resources.Load<CastleUnit>("Prefabs/game/unit/CastleUnit"));
            m_pCastleUnit.transform.SetParent(m_pParent);
            m_pCastleUnit.gameObject.SetActive(false);

            m_pGoldMonsterUnit = GameObject.Instantiate(Resources.Load<GoldMonsterUnit>("Prefabs/game/unit/GoldMonsterUnit"));
            m_pGoldMonsterUnit.transform.SetParent(m_pParent);
            m_pGoldMonsterUnit.gameObject.SetActive(false);

            onResourceLoadComplete();
        }

        /// <summary>
        /// Frees the previous data and returns current units to the pool, which needs init to have
        /// run. It then builds ten entries. Slots 0 to 8 take normal monsters from the stage list
        /// with normal hp. Slot 9 takes boss hp: SubIndex 8 picks a castle boss from the Castle
        /// table, 9 picks the stage boss, and any other value picks the mini boss, which can become
        /// a gold monster with doubled hp. Gold is always passed as 0.
        /// </summary>
        public void setMonsterDataList(StageData pStageData, int nGameLevel)
        {
            if (m_pDataList != null)
            {
                for (int i = 0; i < m_pDataList.Count; i++)
                {
                    m_pDataList[i].remove();
                }
                m_pDataList.Clear();
            }
            
            remove();

            m_pDataList = new List<MonsterData>();

            int[] nMonsterTable = pStageData.MonsterList;
            int nMonsterIndex = 0;

            double fHp = 0;
            double fGold = 0;

            bool bBoss = false;
            bool bStageBoss = false;
            bool bGoldMonster = false;

            for (int i = 0; i < 10; ++i)
            {
                MonsterData pData = new MonsterData();

                bStageBoss = false;

                if (i == 9)
                {
                    fHp = m_pStageDataManager.getStageBossMonsterHp();

                    if (pStageData.SubIndex == 8)
                    {
                        bBoss = true;
                        nMonsterIndex = pStageData.CastleBoss;
                    }
                    else if (pStageData.SubIndex == 9)
                    {
                        bStageBoss = true;
                        nMonsterIndex = pStageData.StageBoss;
                    }
                    else
                    {
                        nMonsterIndex = pStageData.MiniBoss;

                        // The appear chance is a 5 percent base plus the bonus scaled by 0.01. A
                        // bonus of 200 gives a 7 percent chance.
                        float fIncrease = GameDataManager.getInstance().mercenaryDataManager.GoldMonsterAppearRateIncrease * 0.01f;
                        float fValue = 5 + fIncrease;
                        
                        if (Random.Range(0f, 100f) < fValue)
                        {
                            bGoldMonster = true;
                        }
                        else
                        {
                            bGoldMonster = false;
                        }
                    }
                }
                else
                {
                    nMonsterIndex = pStageData.MonsterList[i];
                    fHp = m_pStageDataManager.getStageNormalMonsterHp();
                    bBoss = false;
                }

                if(bGoldMonster)
                {
                    fHp *= 2f;
                }

                pData.MonsterOrderIndex = i;

                MonsterTable pTable;

                if (!bBoss)
                {
                    pTable = DataTableManager.getInstance().dataTable.Monster[nMonsterIndex];
                }
                else
                {
                    pTable = DataTableManager.getInstance().dataTable.Castle[nMonsterIndex];
                }

                pData.setData(pTable, fHp, fGold, nGameLevel, bBoss, bStageBoss, bGoldMonster);
                // The pool key in createMonster is read from this CharacterData, so it must be set
                // before any unit is created from the entry.
                pData.CharacterData = GameDataManager.getInstance().characterDataManager.CharacterEnemyList[pData.ResourceIndex];
                m_pDataList.Add(pData);
            }
        }

        /// <summary>
        /// Spawns units for slots from nMonsterIndex to 9, starting 5 units right of the map start
        /// and spaced 2.5 apart. Slot 3, for example, lands at start x + 12.5. Each unit's
        /// callbacks are wired back to this manager.
        /// </summary>
        public void setBossFloor(MapData pMapData, int nMonsterIndex)
        {
            for (int i = 0; i < 10; ++i)
            {
                MonsterData pData = m_pDataList[i];

                if(i < nMonsterIndex)
                    continue;

                MonsterUnit pMonsterUnit = createMonster(pData);
                pMonsterUnit.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                pMonsterUnit.transform.localPosition = new Vector3(pMapData.StartPosition.x + 5f + (2.5f * i), pMapData.StartPosition.y, 1);
                pMonsterUnit.setData(pData, m_pLeaderUnit);
                pMonsterUnit.onRemoveMonsterUnit = onRemoveMonsterUnit;
                pMonsterUnit.onDieMonsterUnit = onDieMonsterUnit;

            }
        }

        /// <summary>
        /// Takes the five consecutive data entries for the floor. Floor 1 uses entries 5 to 9, so
        /// with ten entries only floors 0 and 1 are in range.
        /// </summary>
        public void setMapFloor(MapData pMapData, int nGameLevel, int nMonsterIndex)
        {
            List<MonsterData> vDataList = new List<MonsterData>();
            int nTableIndex = pMapData.floorIndex * 5;
            for (int i = 0; i < 5; ++i)
            {
                nTableIndex = pMapData.floorIndex * 5 + i;
                MonsterData pData = m_pDataList[nTableIndex];
                vDataList.Add(pData);
            }
            setMonsterList(vDataList, pMapData, nMonsterIndex);
        }

        /// <summary>
        /// Skips the first nMonsterIndex % 5 entries. An index of 7 skips two, spawning entries 2
        /// to 4, spaced 2 units apart. Gold monsters are drawn slightly smaller.
        /// </summary>
        public void setMonsterList(List<MonsterData> pDataList, MapData pMapData, int nMonsterIndex)
        {
            for (int i = 0; i < pDataList.Count; ++i)
            {
                if(i < nMonsterIndex % 5)
                    continue;

                MonsterUnit pMonsterUnit = createMonster(pDataList[i]);
                if (pDataList[i].isGoldMonster)
                {
                    pMonsterUnit.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                }
                else
                {
                    pMonsterUnit.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                }
                pMonsterUnit.transform.localPosition = new Vector3(pMapData.StartPosition.x + 5f + (2f * i), pMapData.StartPosition.y, 1);
                pMonsterUnit.setData(pDataList[i], m_pLeaderUnit);
                pMonsterUnit.onRemoveMonsterUnit = onRemoveMonsterUnit;
                pMonsterUnit.onDieMonsterUnit = onDieMonsterUnit;
            }
        }

        /// <summary>
        /// Mini bosses always get the single castle unit and gold monsters the single gold unit.
        /// Both are added to both lists. Other monsters reuse the oldest pooled unit with the same
        /// resource name, or get a new instance. Waiting bosses stay out of the active list, so
        /// getForwardMonster never returns them.
        /// </summary>
        public MonsterUnit createMonster(MonsterData pData)
        {
            if (pData.isMiniBoss)
            {
                m_pActiveMonsterList.Add(m_pCastleUnit);
                m_pMonsterList.Add(m_pCastleUnit);
                return m_pCastleUnit;
            }
            else if (pData.isGoldMonster)
            {
                m_pActiveMonsterList.Add(m_pGoldMonsterUnit);
                m_pMonsterList.Add(m_pGoldMonsterUnit);
                return m_pGoldMonsterUnit;
            }

            List<MonsterUnit> pActiveList = m_pActiveMonsterList;

            if (!m_pDeactiveMonsterUnitList.ContainsKey(pData.CharacterData.ResourceName))
            {
                m_pDeactiveMonsterUnitList[pData.CharacterData.ResourceName] = new List<MonsterUnit>();
            }
            List<MonsterUnit> pDeactiveList = m_pDeactiveMonsterUnitList[pData.CharacterData.ResourceName];

            MonsterUnit pUnit = null;

            if (pDeactiveList.Count == 0)
            {
                pUnit = GameObject.Instantiate(Resources.Load<MonsterUnit>("Prefabs/game/unit/MonsterUnit"));
                pUnit.transform.SetParent(m_pParent);
            }
            else
            {
                pUnit = pDeactiveList[0];
                pDeactiveList.RemoveAt(0);
                
            }

            if (!pData.isWaitBoss)
            {
                pActiveList.Add(pUnit);
            }
            m_pMonsterList.Add(pUnit);


            return pUnit;
        }

        /// <summary>
        /// Called through the unit's remove callback when its fall ends. It hides the unit, pools
        /// it unless it is a gold monster, and stops updating it.
        /// </summary>
        public void onRemoveMonsterUnit(MonsterUnit pMonsterUnit)
        {
            pMonsterUnit.Remove();

            if (!pMonsterUnit.isGoldMonster)
            {
                if (!m_pDeactiveMonsterUnitList.ContainsKey(pMonsterUnit.ResourceName))
                {
                    m_pDeactiveMonsterUnitList[pMonsterUnit.ResourceName] = new List<MonsterUnit>();
                }

                m_pDeactiveMonsterUnitList[pMonsterUnit.ResourceName].Add(pMonsterUnit);
            }
            m_pMonsterList.Remove(pMonsterUnit);
        }

        /// <summary>
        /// If the given unit is the current waiting boss, it hides it, pools it and clears the
        /// slot. Otherwise it first removes the current waiting boss by the same path, then hides
        /// and pools the given unit. Neither branch changes the active list.
        /// </summary>
        public void removeWaitBossUnit(MonsterUnit pMonsterUnit)
        {
            if (m_pWaitBossMonster != null && m_pWaitBossMonster == pMonsterUnit)
            {
                m_pWaitBossMonster.Remove();

                if (!pMonsterUnit.isGoldMonster)
                {
                    if (!m_pDeactiveMonsterUnitList.ContainsKey(pMonsterUnit.ResourceName))
                    {
                        m_pDeactiveMonsterUnitList[pMonsterUnit.ResourceName] = new List<MonsterUnit>();
                    }

                    m_pDeactiveMonsterUnitList[pMonsterUnit.ResourceName].Add(pMonsterUnit);
                }
                m_pMonsterList.Remove(m_pWaitBossMonster);
                m_pWaitBossMonster = null;
            }
            else
            {
                if (m_pWaitBossMonster != null)
                {
                    removeWaitBossUnit(m_pWaitBossMonster);
                }

                pMonsterUnit.Remove();

                if (!pMonsterUnit.isGoldMonster)
                {
                    if (!m_pDeactiveMonsterUnitList.ContainsKey(pMonsterUnit.ResourceName))
                    {
                        m_pDeactiveMonsterUnitList[pMonsterUnit.ResourceName] = new List<MonsterUnit>();
                    }

                    m_pDeactiveMonsterUnitList[pMonsterUnit.ResourceName].Add(pMonsterUnit);
                }
                m_pMonsterList.Remove(pMonsterUnit);
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. The reward therefore runs when the unit was still in
        /// the active list, or when it is the waiting boss. The Remove call also guards against the
        /// same unit being paid twice.
        /// </summary>
        public void onDieMonsterUnit(MonsterUnit pMonsterUnit)
        {
            if (pMonsterUnit != null && m_pActiveMonsterList.Remove(pMonsterUnit) || m_pWaitBossMonster == pMonsterUnit)
            {
                GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_GHOST_UNIT, pMonsterUnit.transform.position, 0);
                
                pMonsterUnit.onDieMonsterUnit = null;
                
                double fGold = 0;
                if (pMonsterUnit.isBossMonster)
                {
                    fGold = GameDataManager.getInstance().stageDataManager.getStageBossGold();
                }
                else
                {
                    fGold = GameDataManager.getInstance().stageDataManager.getStageNormalGold();
                }

                if (pMonsterUnit.isGoldMonster)
                {
                    fGold *= 2f;
                }
                
                // Waiting bosses leave no tombstone.
                if (m_pWaitBossMonster != pMonsterUnit)
                {
                    setTombStone(pMonsterUnit.transform.position);
                }

                // Boss gold of 10 or more is passed to the gold effect with 10 as its last
                // argument; every other case passes 1.
                if (pMonsterUnit.isBossMonster && fGold >= 10)
                {
                    GameEffectManager.instance.getGoldEffect(pMonsterUnit.transform.position, fGold, 10);
                }
                else
                {
                    GameEffectManager.instance.getGoldEffect(pMonsterUnit.transform.position, fGold, 1);
                }
            }
        }

        public void nextMonster()
        {

        }


        /// <summary>
        /// Reuses the three tombstones in rotation, so a fourth death moves tombstone 0. The index
        /// also picks the sprite through E_TOMBSTONE.
        /// </summary>
        public void setTombStone(Vector3 vPosition)
        {
            TombstoneUnit pTombstoneUnit = m_pTombstoneList[m_nCurrentTombstone];

            pTombstoneUnit.gameObject.SetActive(true);
            pTombstoneUnit.setTombStone((E_TOMBSTONE)m_nCurrentTombstone);
            pTombstoneUnit.AniAppear();

            pTombstoneUnit.transform.position = vPosition;
            m_nCurrentTombstone++;

            if (m_nCurrentTombstone >= m_pTombstoneList.Count)
            {
                m_nCurrentTombstone = 0;
            }
        }

        /// <summary>
        /// Every call refills the front unit's hp to the current stage value: boss hp, doubled for
        /// a gold monster, or normal hp. Any damage it has taken is wiped.
        /// </summary>
        public MonsterUnit getForwardMonster()
        {
            if (m_pActiveMonsterList.Count == 0)
            {
                m_pForwardMonster = null;
                return null;
            }

            m_pForwardMonster = m_pActiveMonsterList[0];

            if (m_pForwardMonster.isBossMonster)
            {
                double fHp = m_pStageDataManager.getStageBossMonsterHp();
                if (m_pForwardMonster.isGoldMonster)
                {
                    fHp *= 2f;
                }
                m_pForwardMonster.setHp(fHp);

            }
            else
            {
                double fHp = m_pStageDataManager.getStageNormalMonsterHp();
                m_pForwardMonster.setHp(fHp);
            }

            return m_pForwardMonster;
        }

        /// <summary>
        /// Returns null when nothing is active, because the boss is placed 2 units left of the
        /// front monster. It marks the data slot as a waiting boss for good, so createMonster keeps
        /// the unit out of the active list. The slot index wraps from 9 back to 0, so slot 9 is
        /// never used.
        /// </summary>
        public MonsterUnit getWaitBossMonster()
        {
            if (m_pActiveMonsterList.Count == 0)
            {
                return null;
            }

            m_pDataList[m_nWaitBossIndex].isWaitBoss = true;

            m_pWaitBossMonster = createMonster(m_pDataList[m_nWaitBossIndex]);
            m_pWaitBossMonster.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

            Vector3 vPosition = m_pActiveMonsterList[0].transform.localPosition;

            vPosition.x -= 2f;

            m_pWaitBossMonster.transform.localPosition = vPosition;

            m_pWaitBossMonster.setData(m_pDataList[m_nWaitBossIndex], m_pLeaderUnit);
            m_pWaitBossMonster.onRemoveMonsterUnit = onRemoveMonsterUnit;
            m_pWaitBossMonster.onDieMonsterUnit = onDieMonsterUnit;

            m_nWaitBossIndex++;

            if (m_nWaitBossIndex == 9)
            {
                m_nWaitBossIndex = 0;
            }


            return m_pWaitBossMonster;
        }

        public void action(float fElapsed)
        {
            if (m_pMonsterList == null)
                return;

            for (int i = 0; i < m_pMonsterList.Count; i++)
            {
                // Unity's object truth test is false for destroyed units, so those are skipped.
                if (m_pMonsterList[i])
                {
                    m_pMonsterList[i].action(fElapsed);
                }
            }
        }

        /// <summary>
        /// Hides every spawned unit and pools it, except the shared castle unit and gold monsters,
        /// then empties both lists. Pooled units survive for reuse.
        /// </summary>
        public void remove()
        {
            for (int j = 0; j < m_pMonsterList.Count; ++j)
            {
                m_pMonsterList[j].Remove();

                if (m_pMonsterList[j] != m_pCastleUnit && !m_pMonsterList[j].isGoldMonster)
                {
                    if (!m_pDeactiveMonsterUnitList.ContainsKey(m_pMonsterList[j].ResourceName))
                    {
                        m_pDeactiveMonsterUnitList[m_pMonsterList[j].ResourceName] = new List<MonsterUnit>();
                    }

                    m_pDeactiveMonsterUnitList[m_pMonsterList[j].ResourceName].Add(m_pMonsterList[j]);
                }
            }

            m_pMonsterList.Clear();
            m_pActiveMonsterList.Clear();
        }

        /// <summary>
        /// Destroys every pooled unit and drops the collections. After this, action returns at
        /// once, and init is needed before the manager can be used again.
        /// </summary>
        public void allRemove()
        {
            remove();
            if (m_pDeactiveMonsterUnitList != null)
            {
                foreach (KeyValuePair<string, List<MonsterUnit>> pDeactiveUnitList in m_pDeactiveMonsterUnitList)
                {
                    List<MonsterUnit> pDeactiveList = pDeactiveUnitList.Value;

                    for(int i = 0; i < pDeactiveList.Count; ++i)
                    {
                        if(pDeactiveList[i] != null)
                        {
                            pDeactiveList[i].delete();
                        }
                    }
                    pDeactiveList.Clear();
                }
                m_pDeactiveMonsterUnitList = null;
            }

            m_pMonsterList = null;
            m_pActiveMonsterList = null;

        }
    }
}
