/*
 * Tracks one mercenary's progress (level, evolution, opened skills, joined state and stun) and
 * derives its price and attack from its table row plus gold and bonuses held by GameDataManager.
 * Every level change, whether from levelUp, the bulk level-up methods or the Level setter, ends in
 * setLevelData, which recomputes the price, the base level attack, the next-level gain and the
 * final attack, then re-checks skill unlock state. openSkill rebuilds the ability bonuses from the
 * opened skills and calls setAttack. Results go out through the public delegate fields. setTable
 * must run first, because it sets the table and allocates the arrays that the other members read.
 */
using System;
using UnityEngine;
using com.alrivex.battlecat.sound;

namespace com.alrivex.battlecat.data
{
    /// <summary>
    /// 용병 정보
    /// </summary>
    public class MercenaryData
    {
        /// <summary>
        /// openSkill clears exactly this many entries of m_pAbilityIncrease before re-adding the
        /// opened skills.
        /// </summary>
        private const int ABILITY_COUNT = 13; // 능력치 배열 크기

        private CharacterData m_pCharacterData;
        /// <summary>
        /// Supplies prices, index, skill tables and stun cooldown to almost every method; setTable
        /// assigns it and remove clears it.
        /// </summary>
        private MercenaryTable m_pTable;
        /// <summary>
        /// Only stored and returned through setPreMercenaryData and getPreMercenaryData; nothing
        /// else in this class reads it.
        /// </summary>
        private MercenaryData m_pPreMercenaryData;

        /// <summary>
        /// When true, getPrice multiplies by 10, skillPrice and onUpgradeState multiply by 1000,
        /// skill thresholds subtract EVOLVE_LEVEL, and getLevelAttack uses its second formula.
        /// </summary>
        private bool m_bEvolve; // 진화 유무

        private int m_nLevel; // 레벨
        /// <summary>
        /// openSkill applies skill slots 0 through this value, so -1 means no skill is open and
        /// MAX_SKILL_TYPE - 1 means all are open.
        /// </summary>
        private int m_nOpenSkillIndex = -1; // 스킬 열린 갯수

        /// <summary>
        /// A percentage that stays in effect from setSkillIncrease until endSkillIncrease resets it
        /// to 0.
        /// </summary>
        private float m_fSkillIncreaseAttack; // 스킬로 인한 공격력 증가

        private double m_dAttack; // 현재 공격력
        /// <summary>
        /// Base attack for the current level before bonuses; every bonus term in setAttack is a
        /// percentage of this value.
        /// </summary>
        private double m_dLevelAttack; // 레벨공격력
        /// <summary>
        /// The base attack the next level would add, computed in setLevelData as next-level base
        /// attack minus current base attack.
        /// </summary>
        private double m_dNextLevelAttackValue; // 다음레벨 공격력
        private double m_dNextLevelAttack; // 다음레벨 공격력
        /// <summary>
        /// Cost of the next purchase; it starts at Lock_Price and stays there while the level is 0,
        /// because getPrice returns m_dLockPrice in that case.
        /// </summary>
        private double m_dPrice; // 금액
        private double m_dLockPrice; // 잠금금액

        /// <summary>
        /// Filled only by calculOnceLevelUpPrice; a 0 in any level/price pair means that bulk
        /// option is not offered right now.
        /// </summary>
        private int m_nNextOnceLevel10; // 1회 구입시 +10되는 레벨
        private double m_dNextOncePrice10; // 1회 구입시 10회 차감 가격
        private int m_nNextOnceLevel100; // 1회 구입시 +100되는 레벨
        private double m_dNextOncePrice100; // 1회 구입시 100회 차감 가격
        private int m_nNextOnceLevelMax; // 1회 구입시 +입력한 레벨
        private double m_dNextOncePriceMax; // 1회 구입시 입력한 만큼 가격

        private float m_nTapDpsIncrease; // 탭 dps 증가
        private float m_nSelfDpsIncrease; // 자기자신 dps 증가
        private float m_nMercenaryAttackTapDpsAdd; // 용병공격시 탭 dps 증가
        private float m_nCriticalProbabilityIncrease; // 크리티컬 확률 증가
        private float m_nCriticalDamageIncrease; // 크리티컬 데미지 증가
        private float m_nMonsterDropGoldIncrease; // 몬스터 드랍한 골드 증가
        private float m_nBossDamageIncrease; // 보스 데미지 증가
        private float m_fAllMercenaryDpsIncrease; // 모든 용병 dps 증가
        private float m_fSelfJoinDpsIncrease;// 해당 용병이 참여하고 있으면 해당 용병 dps 증가
        private float m_nAllCombineAttackIncrease; // 모든 조합의 전투력 증가
        private float m_nAllCombineDropGoldIncrease; // 모든 조합 골드 드랍율 증가
        private float m_nGoldMonsterAppearIncrease; // 골드 몬스터 출현율 증가
        private float m_nGoldMonsterDropGoldIncrease; // 골드 몬스터 드랍하는 골드 증가
        /// <summary>
        /// Indexed by the E_ABILITY values stored in the table's Level_Ability; each entry is the
        /// sum of the values from all opened skills.
        /// </summary>
        private float[] m_pAbilityIncrease;

        private bool m_bStern; // 기절유무
        private double m_dEndSternTime; // 기절 종료시간

        /// <summary>
        /// Holds one SKILL_STATE value per skill slot: onUpgradeState writes the slot after the
        /// last opened one, and openSkill marks every opened slot.
        /// </summary>
        private int[] m_pSkillState; // 스킬 레벨업 가능 체크 

        /// <summary>
        /// Counts rapid successive level-ups; bulk options are computed only once this count
        /// reaches E_TEN.
        /// </summary>
        private int m_nOnceCount; // 1회 구입 횟수
        private double m_dOnceTimer; // 1회 구입 시간

        private bool m_bJoin; // 참여 유무
        /// <summary>
        /// Set to -2 on the first level-up; otherwise it only changes through the joinIndex setter.
        /// </summary>
        private int m_nJoinIndex; // 참여 순서

        /// <summary>
        /// Each delegate is checked for null before it is invoked, so listeners are optional.
        /// </summary>
        public onUpdateData onUpdatePrice;
        public onUpdateData onUpdateAttack;
        public onLearnAbleMercenarySkill onLearnAbleMercenarySkill;
        public onChangeJoinMercenaryData onChangeJoinMercenaryData;
        public onOnceUpgradeData onOnceUpgradeData;
        public onMercenaryStern onMercenaryStern;

        public MercenaryData()
        {
            
        }

        // 인덱스 설정
        public void setTable(MercenaryTable pTable)
        {
            // Must be called before any other member: every price, attack and skill method
            // dereferences m_pTable, m_pAbilityIncrease or m_pSkillState.
            m_pTable = pTable;

            m_pAbilityIncrease = new float[ABILITY_COUNT];
            m_pSkillState = new int[DataDefine.MAX_SKILL_TYPE];

            m_dAttack = 0;
            // Starting the price at the lock price means openMercenary compares gold against the
            // unlock cost.
            m_dPrice = pTable.Lock_Price;
            m_dLockPrice = pTable.Lock_Price;
        }

        // 스킬 레벨업 가능 여부 판단
        public void onUpgradeState()
        {
            // Level 0 means the mercenary is not unlocked yet, so no skill state is evaluated.
            if (m_nLevel <= 0) return;

            // All skills are already open and there is no next slot to evaluate.
            if (m_nOpenSkillIndex == DataDefine.MAX_SKILL_TYPE - 1) return;

            double dPrice = m_pTable.Level_Ability_Price[m_nOpenSkillIndex + 1];
            int nLevel = m_nLevel;

            // Evolved mercenaries pay 1000 times the table price and move their level back by
            // EVOLVE_LEVEL, so they pass through the same skill level thresholds again.
            if (m_bEvolve)
            {
                dPrice *= 1000;
                nLevel -= DataDefine.EVOLVE_LEVEL;
            }

            // getMercenaryIndexFromLevel gives the highest skill index the level allows; if that
            // equals the last opened index, the next skill cannot be reached yet, so listeners are
            // notified without changing any state.
            int nIndex = DataDefine.getMercenaryIndexFromLevel(nLevel);

            if (nIndex == m_nOpenSkillIndex)
            {
                if (onLearnAbleMercenarySkill != null)
                    onLearnAbleMercenarySkill(this);

                return;
            }

            // Once the level allows the next skill, affordability alone decides whether its slot
            // shows E_PROGRESSBAR or E_LOCK.
            if (GameDataManager.getInstance().Gold >= dPrice)
                m_pSkillState[m_nOpenSkillIndex + 1] = (int)DataDefine.SKILL_STATE.E_PROGRESSBAR;
            else
                m_pSkillState[m_nOpenSkillIndex + 1] = (int)DataDefine.SKILL_STATE.E_LOCK;

            if (onLearnAbleMercenarySkill != null)
                onLearnAbleMercenarySkill(this);
        }

        // 이전 용병 데이터 설정
        public void setPreMercenaryData(MercenaryData pPreMercenaryDataa)
        {
            m_pPreMercenaryData = pPreMercenaryDataa;
        }

        // 이전 용병 데이터
        public MercenaryData getPreMercenaryData()
        {
            return m_pPreMercenaryData;
        }

        // 모든 스킬 배우기(게임저장용 함수)
        public void allLearnSkill()
        {
            // Recurses while the next slot reads E_PROGRESSBAR; each successful learnSkill ends
            // with onUpgradeState, which rewrites the following slot from the current level and
            // gold.
            if (learnSkillState() != (int)DataDefine.SKILL_STATE.E_PROGRESSBAR)
                return;

            // Passing true suppresses the per-skill sound during the bulk learn.
            learnSkill(true);
            allLearnSkill();
        }

        // 스킬 배우기
        public void learnSkill(bool bAllSkill = false)
        {
            // The last skill slot is already open.
            if (m_nOpenSkillIndex >= DataDefine.MAX_SKILL_TYPE - 1)
                return;

            if (GameDataManager.getInstance().Gold < skillPrice)
            {
                // Refreshes the next slot so it shows E_LOCK when gold has fallen below the skill
                // price.
                onUpgradeState();
                return;
            }
                

            // The next skill opens only when the current level allows it; otherwise no gold is spent.
            if (m_nOpenSkillIndex + 1 > DataDefine.getMercenaryIndexFromLevel(m_bEvolve ? m_nLevel - DataDefine.EVOLVE_LEVEL : m_nLevel))
                return;

            // skillPrice is read before the index advances, so it charges for the skill being
            // opened, not the one after it.
            GameDataManager.getInstance().Gold -= skillPrice;
            m_nOpenSkillIndex++;
            
            // openSkill re-adds all opened abilities, including the new one, and recomputes
            // attack; onUpgradeState then evaluates the following slot.
            openSkill();
            onUpgradeState();

            if (!bAllSkill)
                SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_07);
        }

        // 모든용병 공격력 증가(스킬)
        public void setAllMercenaryDpsIncrease(float fAllMercenaryDpsIncrease)
        {
            m_fAllMercenaryDpsIncrease = fAllMercenaryDpsIncrease;
            setAttack();
        }

        // 공격력 설정    
        public void setAttack()
        {
            // An unowned mercenary has 0 attack; this path returns before onUpdateAttack fires.
            if (m_nLevel == 0)
            {
                m_dAttack = 0;
                return;
            }

            // The bonuses are added to the base, not multiplied together. Example: level attack
            // 1000 with DPS_INCREASE 50 and treasure 20 gives 1000 + 500 + 200 = 1700 before
            // rounding.
            double dIncreaseDps = m_dLevelAttack * m_pAbilityIncrease[(int)E_ABILITY.DPS_INCREASE] * 0.01f;
            double dAllMercenaryDps = m_dLevelAttack * m_fAllMercenaryDpsIncrease * 0.01f;
            double dSelfJoinMercenaryDps = m_dLevelAttack * m_fSelfJoinDpsIncrease * 0.01f;
            double dSkillDps = m_dLevelAttack * m_fSkillIncreaseAttack * 0.01f;
            // Unlike the other terms, the elf IncreaseValue is applied directly, with no 0.01
            // percentage scaling.
            double dElfDps = m_dLevelAttack * GameDataManager.getInstance().elfDataManager.MercenaryAttackElf.IncreaseValue;
            double dTreasureDps = m_dLevelAttack * GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_DPS_UP].Value * 0.01f;
            double dCombineDps = m_dLevelAttack * GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.MercenaryIncrease * 0.01f;

            m_dAttack = Math.Round(m_dLevelAttack + dIncreaseDps + dAllMercenaryDps + dSelfJoinMercenaryDps + dSkillDps + dElfDps + dTreasureDps + dCombineDps);

            // Clamps overflow so that displays and comparisons receive a finite number instead of
            // infinity or NaN.
            if (double.IsInfinity(m_dAttack) || double.IsNaN(m_dAttack))
                m_dAttack = double.MaxValue;

            if (onUpdateAttack != null)
            {
                onUpdateAttack();
            }
        }

        // 스킬 증가 공격력 설정
        public void setSkillIncrease(float fValue)
        {
            m_fSkillIncreaseAttack = fValue;        
            setAttack();
        }

        // 스킬 증가 공격력 설정 끝냄
        public void endSkillIncrease()
        {
            m_fSkillIncreaseAttack = 0f;
            setAttack();
        }

        // 열렸음
        public bool openMercenary()
        {
            // At level 0, Price holds the lock price, and levelUp deducts that same Price.
            if (GameDataManager.getInstance().Gold < Price)
                return false;

            levelUp();
            return true;
        }

        // 스킬 오픈 인덱스
        public int openSkillIndex
        {
            get
            {
                return m_nOpenSkillIndex;
            }

            set
            {
                // Assigning the index re-applies all abilities up to it through openSkill, for
                // example when restoring saved progress.
                m_nOpenSkillIndex = value; 
                openSkill(); 
            }
        }

        // 진화 되어있는지
        public bool isEvolve
        {
            get 
            {
                return m_bEvolve;
            }
            
            set
            {
                m_bEvolve = value;
            }
        }

        // 레벨 증가
        public void levelUp()
        {
            // The absolute cap covers both the normal and the evolved level ranges.
            if (m_nLevel >= DataDefine.MAX_LEVEL + DataDefine.EVOLVE_LEVEL)
                return;

            // Deducts the current Price before the level increments; setLevelData then sets the
            // price of the next purchase.
            GameDataManager.getInstance().Gold -= Price;
            m_nLevel++;

            if (m_nLevel == 1)
            {
                // The first purchase is the unlock: it sets the join index to -2 and plays the
                // unlock sound instead of the level-up sound.
                m_nJoinIndex = -2;
                SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_02);
            }
            else
            {
                SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_06);
            }

            setLevelData();

            // Runs after setLevelData so that the bulk options are summed from the new level.
            calculOnceLevelUpPrice();
        }

        // 용병 진화
        public void evolveMercenary()
        {
            // Clears opened skills and their bonuses without changing the level; the evolved price
            // and attack formulas take effect at the next setLevelData.
            m_bEvolve = true;
            m_nOpenSkillIndex = -1;
            openSkill();
            resetSkillState();
        }

        // 가격 설정
        public void setPrice()
        {
            // Prices the current level; onUpdatePrice fires even when the value is unchanged.
            m_dPrice = getPrice(m_nLevel);

            if (onUpdatePrice != null)
            {
                onUpdatePrice();
            }
        }

        // 다음가격
        public double nextPrice()
        {
            return getPrice(m_nLevel + 1);
        }

        // 레벨 값 설정
        public void setLevelData()
        {
            // Any level above 1000 forces the evolved flag; reaching exactly 1000 or 1 gives a
            // fresh all-zero skill state array.
            if (m_nLevel > 1000)
            {
                m_bEvolve = true;
            }
            else if (m_nLevel == 1000)
            {
                m_pSkillState = new int[DataDefine.MAX_SKILL_TYPE];
            }
            else if (m_nLevel == 1)
            {
                m_pSkillState = new int[DataDefine.MAX_SKILL_TYPE];
            }

            // The order matters: getLevelAttack takes the price, so the price must be updated
            // first, and setAttack needs the new m_dLevelAttack.
            setPrice();

            m_dLevelAttack = getLevelAttack(m_nLevel, m_dPrice);

            // Example: if the next level's base attack is 1300 and the current one is 1200, the
            // stored gain is 100.
            m_dNextLevelAttackValue = getLevelAttack(m_nLevel + 1, nextPrice()) - m_dLevelAttack;

            setAttack();

            // 스킬 해금
            onUpgradeState();
        }

        // 가격 공식
        public double getPrice(int nLevel)
        {
            // This checks the current level, not nLevel, so while the mercenary is locked every
            // level returns the lock price.
            if (m_nLevel == 0)
            {
                return m_dLockPrice;
            }
 
            // Converts the treasure percentage to a fraction, for example 20 becomes 0.2.
            float fTreasureValue = GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_MERCENARY_COST].Value * 0.01f;

            double dPrice = 0.0;

            if (!m_bEvolve)
            {
                // Grows by 7.5% per level. Example: table Price 100 at level 11 gives 100 ×
                // 1.075^10 ≈ 206.1, and evolved gives ten times that, ≈ 2061.
                dPrice = m_pTable.Price * Math.Pow(1.075, nLevel - 1);
            }
            else
            {
                dPrice = m_pTable.Price * Math.Pow(1.075, nLevel - 1) * 10;
            }

            // Level 1000 returns 10.75 times the base price and skips both the treasure discount
            // and the overflow clamp below.
            if (nLevel == 1000)
            {
                return System.Math.Round(10.75d * dPrice);
            }

            // 다이아 보석으로 가격 할인
            dPrice -= dPrice * fTreasureValue;

            if (double.IsInfinity(dPrice) || double.IsNaN(dPrice))
                dPrice = double.MaxValue;

            return Math.Round(dPrice);
        }

        // 레벨 공격력
        public double getLevelAttack(int nLevel, double dPrice)
        {
            double dLevelAttack = 0;

            if (!m_bEvolve)
            {
                // As written, the exponent is nLevel minus (1 − 0.019 × min(Index, 15))^Index,
                // because the multiplication by 1 binds before the subtraction; Math.Max keeps the
                // factor from underflowing below 1e-308.
                double dIndexNoneIncrease = Math.Max(Math.Pow(0.904, nLevel - 1 * Math.Pow(1.0d - 0.019 * System.Math.Min(m_pTable.Index, 15), m_pTable.Index)), Math.Pow(10, -308));

                double dNextLevel = (Math.Pow(1.075, nLevel) - 1);

                // Combines the decay factor with the 1.075 growth and the given price, then scales
                // the result by 1/0.75.
                dLevelAttack = Math.Round((dIndexNoneIncrease * dNextLevel * dPrice) / 0.75);
            }
            else
            {
                // The evolved formula counts levels from MAX_LEVEL + 1 and scales by 0.715^(Index
                // + 33), so a larger table index gives a smaller factor.
                double dIndexNoneIncrease = Math.Max(Math.Pow(0.904, nLevel - (DataDefine.MAX_LEVEL + 1)) * Math.Pow(0.715, m_pTable.Index + 33), Math.Pow(10, -308));

                double dNextLevel = (Math.Pow(1.075, nLevel - DataDefine.MAX_LEVEL) - 1);

                dLevelAttack = Math.Round((dIndexNoneIncrease * dNextLevel * dPrice) / 0.75);
            }

            if (double.IsInfinity(dLevelAttack) || double.IsNaN(dLevelAttack))
                dLevelAttack = double.MaxValue;

            return dLevelAttack;
        }

        // 한번에 10 올리기
        public void onceLevelUp10()
        {
            // A price of 0 means the +10 option was not computed, for example because the click
            // streak is short or gold is too low.
            if (m_dNextOncePrice10 <= 0 || GameDataManager.getInstance().Gold < m_dNextOncePrice10)
                return;

            GameDataManager.getInstance().Gold -= m_dNextOncePrice10;

            SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_06);

            // Adds ten levels at once; the per-level levelUp path, with its first-level join
            // handling, is bypassed.
            m_nLevel += 10;

            // Resets the streak; calculOnceLevelUpPrice then counts it from 1, so bulk options
            // stay hidden until the streak reaches E_TEN again.
            m_dOnceTimer = 0;
            m_nOnceCount = 0;

            setLevelData();

            calculOnceLevelUpPrice();
        }

        // 한번에 100 올리기
        public void onceLevelUp100()
        {
            if (m_dNextOncePrice100 <= 0 || GameDataManager.getInstance().Gold < m_dNextOncePrice100)
                return;

            SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_06);

            GameDataManager.getInstance().Gold -= m_dNextOncePrice100;

            m_dOnceTimer = 0;
            m_nOnceCount = 0;

            m_nLevel += 100;

            setLevelData();

            calculOnceLevelUpPrice();
        }

        // 한번에 최대로 올리기
        public int onceLevelUpMax()
        {
            // There is no zero check here; if no max option exists, nothing is deducted and 0
            // levels are added, but the sound still plays and setLevelData still runs.
            if (GameDataManager.getInstance().Gold < m_dNextOncePriceMax)
                return 0;

            SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_06);

            GameDataManager.getInstance().Gold -= m_dNextOncePriceMax;

            // The count is captured before calculOnceLevelUpPrice resets m_nNextOnceLevelMax, and
            // returned to the caller.
            int nResult = m_nNextOnceLevelMax;

            m_dOnceTimer = 0;
            m_nOnceCount = 0;

            m_nLevel += m_nNextOnceLevelMax;

            setLevelData();

            calculOnceLevelUpPrice();

            return nResult;
        }

        // 한번에 처리되는 횟수 계산
        private void calculOnceLevelUpPrice()
        {
            // Clears every option first so that no stale price survives an early return.
            m_nNextOnceLevel10 = 0;
            m_dNextOncePrice10 = 0;

            m_nNextOnceLevel100 = 0;
            m_dNextOncePrice100 = 0;

            m_nNextOnceLevelMax = 0;
            m_dNextOncePriceMax = 0;

            // A call less than 0.5 CurrentTime units after the previous one extends the streak; a
            // longer gap resets it to 0.
            if (m_nOnceCount == 0 || GameDataManager.getInstance().CurrentTime - m_dOnceTimer < 0.5)
            {
                m_nOnceCount++;
                m_dOnceTimer = GameDataManager.getInstance().CurrentTime;
            }
            else
            {
                m_dOnceTimer = 0;
                m_nOnceCount = 0;
            }

            // Below E_TEN consecutive calls, listeners receive all zeros.
            if (m_nOnceCount < (int)E_LVEL_UP_COUNT.E_TEN)
            {
                if (this.onOnceUpgradeData != null)
                    onOnceUpgradeData(m_nNextOnceLevel10, m_dNextOncePrice10, m_nNextOnceLevel100, m_dNextOncePrice100, m_nNextOnceLevelMax, m_dNextOncePriceMax);

                return;
            }

            double dSumPrice = 0;
            int nIndex = 1;

            // Bulk purchases stop at the level that unlocks the next skill, shifted by
            // EVOLVE_LEVEL when evolved.
            int nNextSkillLevel = DataDefine.getMercenaryLevelFromIndex(m_nOpenSkillIndex + 1);

            if (m_bEvolve)
                nNextSkillLevel += DataDefine.EVOLVE_LEVEL;

            // Adds getPrice(level + k) for k = 1, 2, … and stops at the level cap, the skill
            // threshold, or the first k whose running sum exceeds gold.
            while (dSumPrice <= GameDataManager.getInstance().Gold)
            {
                if (!m_bEvolve)
                {
                    if (m_nLevel + nIndex > DataDefine.MAX_LEVEL)
                        break;
                }
                else
                {
                    if (m_nLevel + nIndex > DataDefine.MAX_LEVEL + DataDefine.EVOLVE_LEVEL)
                        break;
                }

                if (m_nLevel + nIndex > nNextSkillLevel)
                    break;

                double dLevelPrice = getPrice(m_nLevel + nIndex);
                dSumPrice += dLevelPrice;

                if (dSumPrice > GameDataManager.getInstance().Gold)
                    break;

                // Max is cleared on every step and set only for steps of 3 or more other than 10
                // and 100. If gold covers 7 steps, max becomes 7; if it covers exactly 10, only
                // the +10 pair is set.
                m_nNextOnceLevelMax = 0;
                m_dNextOncePriceMax = 0;

                if (nIndex == 10)
                {
                    // The +10 and +100 pairs store a target level, while the max pair stores a
                    // count of levels.
                    m_nNextOnceLevel10 = m_nLevel + 10;
                    m_dNextOncePrice10 = dSumPrice;
                }
                else if (nIndex == 100)
                {
                    m_nNextOnceLevel100 = m_nLevel + 100;
                    m_dNextOncePrice100 = dSumPrice;
                }
                else if (nIndex >= 3)
                {
                    m_nNextOnceLevelMax = nIndex;
                    m_dNextOncePriceMax = dSumPrice;
                }

                nIndex++;
            }

            if (this.onOnceUpgradeData != null)
                onOnceUpgradeData(m_nNextOnceLevel10, m_dNextOncePrice10, m_nNextOnceLevel100, m_dNextOncePrice100, m_nNextOnceLevelMax, m_dNextOncePriceMax);
        }

        // 스킬 오픈
        public void openSkill()
        {
            // Rebuilding from zero lets openSkill run repeatedly without counting a bonus twice.
            for (int i = 0; i < ABILITY_COUNT; i++)
            {
                m_pAbilityIncrease[i] = 0;
            }
                
            for (int i = 0; i < m_nOpenSkillIndex + 1; i++)
            {
                // Level_Ability[i] names which ability slot skill i raises, and
                // Level_Ability_Value[i] is the amount added.
                m_pAbilityIncrease[m_pTable.Level_Ability[i]] += m_pTable.Level_Ability_Value[i];

                // 습득 완료 상태
                m_pSkillState[i] = 3;
            }

            // The self-join bonus applies only while the mercenary is joined, matching join().
            if (m_bJoin)
            {
                m_fSelfJoinDpsIncrease = m_pAbilityIncrease[(int)E_ABILITY.SELF_JOIN_DPS_INCREASE];
            }
            else
            {
                m_fSelfJoinDpsIncrease = 0;
            }

            setAttack();
        }

        public void resetSkillState()
        {
            m_pSkillState = new int[DataDefine.MAX_SKILL_TYPE];
        }

        public void allOpenSkill()
        {
        }

        // 참여
        public void join(bool bJoin)
        {
            m_bJoin = bJoin;

            if (m_bJoin)
            {
                // m_dAttack is not recomputed here; the changed self-join term takes effect at the
                // next setAttack.
                m_fSelfJoinDpsIncrease = m_pAbilityIncrease[(int)E_ABILITY.SELF_JOIN_DPS_INCREASE];
            }
            else
            {
                m_fSelfJoinDpsIncrease = 0;
            }

            if (this.onChangeJoinMercenaryData != null)
                onChangeJoinMercenaryData(this);
        }

        // 스턴
        public void setSternTime(double dEndSternTime)
        {
            // Restores a stun from an absolute end time; the flag is derived from whether that
            // time is still ahead, and no event fires.
            m_dEndSternTime = dEndSternTime;

            if (m_dEndSternTime - GameDataManager.getInstance().CurrentTime > 0)
            {
                m_bStern = true;
            }
            else
            {
                m_bStern = false;
            }
        }

        // 스턴시작
        public void startStern()
        {
            // A stun already in progress is not extended.
            if (m_bStern)
                return;

            m_bStern = true;
            // The duration is Stern_Cool reduced by the treasure percentage. Example: Stern_Cool
            // 10 with treasure 30 gives 10 − 3 = 7.
            m_dEndSternTime = GameDataManager.getInstance().CurrentTime + (m_pTable.Stern_Cool - m_pTable.Stern_Cool * (GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_STERN].Value * 0.01f));

            if (this.onMercenaryStern != null)
                this.onMercenaryStern(true);
        }

        // 스턴끝
        public void endStern()
        {
            if (!m_bStern)
                return;

            m_bStern = false;
            // Setting the end time to now makes remainSternTime read 0 right after the stun ends.
            m_dEndSternTime = GameDataManager.getInstance().CurrentTime;

            if (this.onMercenaryStern != null)
                this.onMercenaryStern(false);
        }

        // 스턴 업데이트
        public void updateStern(float fElapsed)
        {
            if (!m_bStern)
                return;

            // Compares against CurrentTime, so the stun ends on the first update at or after its
            // end time.
            double dTime = m_dEndSternTime - GameDataManager.getInstance().CurrentTime;

            if (dTime <= 0)
            {
                endStern();
            }
        }

        #region 프로퍼티
        public int joinIndex
        {
            get
            {
                return m_nJoinIndex;
            }

            set
            {
                m_nJoinIndex = value; 
            }
        }

        public bool isJoin
        {
            get
            {
                return m_bJoin;
            }

            // Sets the flag only; unlike join(), it neither refreshes the self-join bonus nor
            // notifies listeners.
            set
            {
                m_bJoin = value;
            }
        }

        public int index
        {
            get
            {
                return m_pTable.Index;
            }
        }

        public string Name
        {
            get
            {
                return m_pTable.Name;
            }
        }

        public string ResourceName
        {
            get
            {
                return m_pTable.Resource_Name;
            }
        }

        public double Attack
        {
            get
            {
                return m_dAttack;
            }
        }

        public int[] LevelAbility
        {
            get
            {
                return m_pTable.Level_Ability;
            }
        }

        public float[] LevelAbilityValue
        {
            get
            {
                return m_pTable.Level_Ability_Value;
            }
        }

        public int Level
        {
            get
            {
                return m_nLevel;
            }

            // Sets the level directly, with no gold charge or sound, then recomputes all derived
            // values.
            set
            {
                m_nLevel = value;
                setLevelData();
            }
        }

        public double Price
        {
            get
            {
                return m_dPrice;
            }
        }

        public double LockPrice
        {
            get
            {
                return m_dLockPrice;
            }
        }

        public bool isStern
        {
            get
            {
                return m_bStern;
            }
        }

        public double endSternTimer
        {
            get
            {
                return m_dEndSternTime;
            }
        }

        public double remainSternTime
        {
            get
            {
                // Goes negative once the stun has expired without endStern being called.
                return m_dEndSternTime - GameDataManager.getInstance().CurrentTime;
            }
        }

        public double NextLevelAttackValue
        {
            get
            {
                return m_dNextLevelAttackValue;
            }
        }
        #endregion

        #region 스킬
        public int learnSkillState()
        {
            // When every skill is open, there is no next slot and E_NONE is returned.
            if (m_nOpenSkillIndex == DataDefine.MAX_SKILL_TYPE - 1)
                return (int)DataDefine.SKILL_STATE.E_NONE;

            return m_pSkillState[m_nOpenSkillIndex + 1];
        }

        public double skillPrice
        {
            get
            {
                // Returns 0 when every skill is open; otherwise it gives the next slot's table
                // price, times 1000 when evolved.
                if (m_nOpenSkillIndex == DataDefine.MAX_SKILL_TYPE - 1)
                    return 0;

                double dPrice = m_pTable.Level_Ability_Price[m_nOpenSkillIndex + 1];

                if (m_bEvolve)
                    dPrice *= 1000;

                return dPrice;
            }
        }

        public float getAbilityIncrease(int nIndex)
        {
            // Only indexes 0 through 8 are read; any other index returns 0.
            if (nIndex < 0 || nIndex >= 9)
                return 0;

            return m_pAbilityIncrease[nIndex];
        }

        #endregion

        public CharacterData CharacterData
        {
            get
            {
                return m_pCharacterData;
            }

            set
            {
                m_pCharacterData = value;
            }
        }

        public void remove()
        {
            // Drops the table, the related objects and most delegate subscriptions; members that
            // read m_pTable cannot be used afterwards.
            m_pTable = null;

            m_pCharacterData = null;
            m_pPreMercenaryData = null;

            onUpdatePrice = null;
            onUpdateAttack = null;
            onLearnAbleMercenarySkill = null;
            onChangeJoinMercenaryData = null;
            onOnceUpgradeData = null;
        }
    }
}
