/*
 * Keeps the player's position in the stage progression and derives monster hit points and gold
 * rewards from it. init builds ten StageData objects, for sub-stages 0 to 9, from each Stage table
 * row; the current main stage is wrapped modulo 30 to pick one of these lists. stageLevel combines
 * main and sub stage into one running level that every HP and gold formula starts from. The
 * results add treasure, elf, mercenary and buff modifiers read from GameDataManager. The HP,
 * normal gold and boss gold results clamp non-finite values to double.MaxValue and are rounded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    public class StageDataManager
    {
        private int m_nCurrentMainStage;
        private int m_nCurrentSubStage;
        private int m_nCurrentMonstIndex;
        private bool m_bWaitBossBattle;

        /// <summary>
        /// Percent gold bonus from an active skill plus the skill-gold treasure; it is zero when no
        /// skill is active.
        /// </summary>
        private float m_fSkillIncrease;

        private Dictionary<int, List<StageData>> m_pStageList;/*key : stage index, 레벨 30 마다 돌도록*/

        /// <summary>
        /// Holds the number of Stage table rows, used as the count of stage lists.
        /// </summary>
        private int m_nStageLoopIndex;

        public StageDataManager()
        {

        }

        public void init()
        {
            m_pStageList = new Dictionary<int, List<StageData>>();

            StageTable[] pTable = DataTableManager.getInstance().dataTable.Stage;

            m_nStageLoopIndex = pTable.Length;

            StageTable pStageTable = null;
            StageData pStageData = null;

            for (int i=0;i<m_nStageLoopIndex;i++)
            {
                m_pStageList[i] = new List<StageData>();
            }

            int nStageIndex = 0;
            int nSubIndex = 0;

            for (int i = 0; i < pTable.Length; i++)
            {
                nStageIndex = i;
                pStageTable = pTable[i];

                // Each table row yields ten sub-stages sharing that row.
                for (int j = 0; j < 10; j++)
                {
                    nSubIndex = j;

                    pStageData = new StageData();
                    pStageData.setData(pStageTable, nStageIndex, nSubIndex);

                    m_pStageList[nStageIndex].Add(pStageData);
                }
            }
        }

        public void nextStage()
        {
            // Moves to the next main stage at sub-stage 0 and clears the monster index and the
            // boss wait flag.
            m_nCurrentMainStage++;
            m_nCurrentSubStage = 0;
            m_nCurrentMonstIndex = 0;
            m_bWaitBossBattle = false;
        }

        /// <summary>
        /// Values above 9 are clamped to 9; negative values are kept as given.
        /// </summary>
        public void nextSubStage(int nSubIndex)
        {
            m_nCurrentSubStage = nSubIndex;
            if (m_nCurrentSubStage > 9)
                m_nCurrentSubStage = 9;

            m_nCurrentMonstIndex = 0;
            m_bWaitBossBattle = false;
        }

        public int currentMainStage { get { return m_nCurrentMainStage; } set { m_nCurrentMainStage = value; } }
        public int currentSubStage { get { return m_nCurrentSubStage; } set { m_nCurrentSubStage = value; } }
        public int currentMonstIndex { get { return m_nCurrentMonstIndex; } set { m_nCurrentMonstIndex = value; } }
        public bool isWaitBossBattle { get { return m_bWaitBossBattle; } set { m_bWaitBossBattle = value; } }

        public int stageLevel
        {
            // Main stage 2 and sub-stage 3 give level 24.
            get { return m_nCurrentMainStage * 10 + m_nCurrentSubStage + 1; }
        }
        

        public double getStageBaseMonsterHp()
        {
            double dMonsterHp = 0;
            int nStageLevel = stageLevel;


            // Growth is 1.57 per level up to level 156 and 1.17 per level beyond it; level 1 gives
            // 18.5 × 1.57 = 29.045.
            double dStage = System.Math.Min(nStageLevel, 156);
            double dExtra = System.Math.Max(0.0, nStageLevel - 156);

            dMonsterHp = 18.5 * System.Math.Pow(1.57, dStage) * System.Math.Pow(1.17, dExtra);

            return dMonsterHp;
        }

       

        public double getStageNormalMonsterHp()
        {
            double dMonsterHp = getStageBaseMonsterHp();

            // The treasure value is a percentage that lowers HP: a value of 10 removes 10 percent.
            float fIncrease = GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_NORMAL_MONSTER_HP].Value * 0.01f;
            dMonsterHp -= (dMonsterHp * fIncrease);


            // High levels can overflow Pow to infinity, so non-finite results are clamped before
            // rounding.
            if (double.IsInfinity(dMonsterHp) || double.IsNaN(dMonsterHp))
            {
                dMonsterHp = double.MaxValue;
            }

            return System.Math.Round(dMonsterHp);
        }

        public double getStageBossMonsterHp()
        {
            double dMonsterHp = 0;

            // Only the last digit of the level picks the multiplier: for level 24 the digit 4
            // gives seven times base HP, and digits 0 and 5 give ten times.
            int nStageLevel = stageLevel % 10;

            if (nStageLevel.Equals(1) || nStageLevel.Equals(6))
            {
                dMonsterHp = getStageBaseMonsterHp() * 2;
            }
            else if (nStageLevel.Equals(2) || nStageLevel.Equals(7))
            {
                dMonsterHp = getStageBaseMonsterHp() * 4;
            }
            else if (nStageLevel.Equals(3) || nStageLevel.Equals(8))
            {
                dMonsterHp = getStageBaseMonsterHp() * 6;
            }
            else if (nStageLevel.Equals(4) || nStageLevel.Equals(9))
            {
                dMonsterHp = getStageBaseMonsterHp() * 7;
            }
            else
            {
                dMonsterHp = getStageBaseMonsterHp() * 10;
            }

            float fIncrease = GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_BOSS_MONSTER_HP].Value * 0.01f;
            dMonsterHp -= (dMonsterHp * fIncrease);

            if (double.IsInfinity(dMonsterHp) || double.IsNaN(dMonsterHp))
            {
                dMonsterHp = double.MaxValue;
            }

            return System.Math.Round(dMonsterHp);
        }

        public double getStageBaseGold()
        {

            double dGold = 0;

            int nStageLevel = stageLevel;

            double dStage = System.Math.Min(nStageLevel, 156);

            double dMonsterHp = getStageBaseMonsterHp();

            // The factor is 0.02 plus 0.00045 raised to the capped level, which is 0.02045 at
            // level 1 and approaches 0.02 as levels rise.
            dGold = dMonsterHp * (0.02 + System.Math.Pow(0.00045, dStage));
            // Each bonus below is a percentage of the same base gold, and the bonuses are summed,
            // not compounded.
            double dSkillIncrease = dGold * m_fSkillIncrease * 0.01f;
            double dBuffGold = dGold * GameDataManager.getInstance().mercenaryDataManager.MonsterDropGoldIncrease * 0.01f;

            double dSoneBuffGold = 0;
            double dCampGoldIncrease = dGold * GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.MonsterGoldIncrease * 0.01f;
            // The sole-gold buff adds 2.5 × 0.10, a quarter of base gold: 100 base gold gains 25.
            if (GameDataManager.getInstance().isGoldSoleBuff)
            {
                dSoneBuffGold = dGold * 2.50f * 0.10f;
            }

            dGold = dGold + dSkillIncrease + dBuffGold + dSoneBuffGold + dCampGoldIncrease;


            // Unlike the other gold methods, this returns the sum unrounded and without the
            // non-finite clamp.
            return dGold;
        }

        public double getStageNormalGold()
        {
            double dGold = getStageBaseGold();

            double bGoldIncrease = dGold * GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_TAP_GOLD_INCREASE].Value * 0.01f;

            double dGoldIcrease = 0;
            // Value(0) of the tap-attack elf is a percent chance; on success, Value(1) percent of
            // base gold is added.
            if (UnityEngine.Random.Range(0, 100) < GameDataManager.getInstance().elfDataManager.TapAttackElf.Value(0))
            {
                dGoldIcrease = dGold * GameDataManager.getInstance().elfDataManager.TapAttackElf.Value(1) * 0.01f;
            }

            dGold = dGold + bGoldIncrease + dGoldIcrease;
            if (double.IsInfinity(dGold) || double.IsNaN(dGold))
            {
                dGold = double.MaxValue;
            }

            return System.Math.Round(dGold);
        }

        public double getStageBossGold()
        {
            double dGold = 0;

            // Boss gold uses the same digit table as boss HP, except that digits 4 and 9 give
            // eight times instead of seven.
            int nStageLevel = stageLevel % 10;

            if (nStageLevel.Equals(1) || nStageLevel.Equals(6))
            {
                dGold = getStageBaseGold() * 2;
            }
            else if (nStageLevel.Equals(2) || nStageLevel.Equals(7))
            {
                dGold = getStageBaseGold() * 4;
            }
            else if (nStageLevel.Equals(3) || nStageLevel.Equals(8))
            {
                dGold = getStageBaseGold() * 6;
            }
            else if (nStageLevel.Equals(4) || nStageLevel.Equals(9))
            {
                dGold = getStageBaseGold() * 8;
            }
            else
            {
                dGold = getStageBaseGold() * 10;
            }

            double dBossGoldIncrease = dGold * GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_BOSS_GOLD_INCREASE].Value * 0.01f;

            double dBossKillGoldIncrease = 0;
            if (UnityEngine.Random.Range(0, 100) < GameDataManager.getInstance().elfDataManager.TapAttackElf.Value(0))
            {
                dBossKillGoldIncrease = dGold * GameDataManager.getInstance().elfDataManager.TapAttackElf.Value(1) * 0.01f;
            }

            dGold = dGold + dBossGoldIncrease + dBossKillGoldIncrease;
            if (double.IsInfinity(dGold) || double.IsNaN(dGold))
            {
                dGold = double.MaxValue;
            }

            return System.Math.Round(dGold);
        }

        /// <summary>
        /// Resets progress to stage level 1 without touching the skill gold bonus.
        /// </summary>
        public void Resurrection()
        {
            m_nCurrentMainStage = 0;
            m_nCurrentSubStage = 0;
            m_nCurrentMonstIndex = 0;
            isWaitBossBattle = false;
            
        }

        public void setSkillGoldIncrease(float fValue)
        {
            // The skill value and the treasure value are added together as a percentage used by
            // getStageBaseGold.
            m_fSkillIncrease = fValue + GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_SKILL_GOLD_INCREASE].Value;
        }

        public void endSkillGoldIncrease()
        {
            m_fSkillIncrease = 0f;
        }

        public List<StageData> getCurrentStageList()
        {
            // Main stages wrap every 30, so main stage 31 uses list 1. Returns null when the
            // wrapped index is not below the number of table rows.
            return getStageList(m_nCurrentMainStage % 30);
        }

        public List<StageData> getStageList(int nMainIndex)
        {
            if (nMainIndex < 0)
                return null;

            if (nMainIndex >= m_pStageList.Count)
                return null;

            return m_pStageList[nMainIndex];
        }

        public List<MapData> getStageMapList(int nSubIndex)
        {
            List<MapData> pMapDataList = new List<MapData>();
            List<StageData> pList = getCurrentStageList();

            // Concatenates freshly randomised map segments for every sub-stage from nSubIndex to
            // the end of the current list, so each call gives new connector directions.
            for (int i = nSubIndex; i < pList.Count; i++)
            {
                List<MapData> pStageMapDataList = pList[i].getMapDataList();

                for (int j = 0; j < pStageMapDataList.Count; j++)
                {
                    pMapDataList.Add(pStageMapDataList[j]);
                }
            }

            return pMapDataList;
        }

        public void remove()
        {
            if (m_pStageList != null)
            {
                // Each StageData is released before its list is cleared; the dictionary is dropped
                // afterwards, so init must run again before further use.
                foreach (var pair in m_pStageList)
                {
                    List<StageData> pStageList = pair.Value;

                    for (int j = 0; j < pStageList.Count; j++)
                    {
                        if (pStageList[j] != null)
                        {
                            pStageList[j].remove();
                        }
                    }

                    pStageList.Clear();
                }

                m_pStageList = null;
            }
            
          
        }
    }
}
