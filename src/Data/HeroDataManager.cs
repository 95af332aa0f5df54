/*
 * Keeps the player's hero state: the per-group unit roster built from the hero table, the hero
 * level with its gold cost and attack, and the derived tap damage, critical chance, critical
 * power, critical damage and move speed. These values are cached in fields and recomputed by the
 * set methods whenever a level, unit, skill, treasure, mercenary or combine buff changes, and
 * listeners then hear of it through onHeroDataUpdate. The expected order is init, then
 * initDataBinding, then initData, because the level and damage formulas read the treasure and
 * mercenary managers that initDataBinding stores. Level purchases charge Gold, unit openings
 * charge Cash, and both are saved through the local server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.sound;

namespace com.alrivex.battlecat.data
{
    public class HeroDataManager
    {
        /// <summary>
        /// Listeners for changes to the derived stats, for a newly equipped unit, and for the bulk
        /// level-up offers built by calculOnceLevelUpPrice; each is null-checked before firing and
        /// cleared by remove.
        /// </summary>
        public onHeroDataUpdate onHeroDataUpdate;
        public onChangeHeroUnit onChangeHeroUnit;
        public onOnceUpgradeData onOnceUpgradeData;

        /// <summary>
        /// Base values. Move speed bonuses are percentages of INIT_MOVE_SPEED, and critical
        /// probability and power are in percent, so the base 1 gives about a 1% critical chance and
        /// the base 20 adds 20% to critical damage.
        /// </summary>
        private const float INIT_MOVE_SPEED = 3.0f;
        private const float INIT_CRITICAL_PROBABILITY = 1.0f;
        private const float INIT_CRITICAL_POWER = 20.0f;

        private MercenaryDataManager m_pMercenaryDataManager;
        private TreasureDataManager m_pTreasureDataManager;

        private HeroData m_pCurrentSelectHeroData;
        /// <summary>
        /// Units grouped by the table's Unit_Group; within a group, list order is table order and
        /// equals each unit's SubIndex.
        /// </summary>
        private Dictionary<int, List<HeroData>> m_pHeroDataList;
        private List<HeroSkillData> m_pHeroSkillData;

        private int m_nLevel;
        /// <summary>
        /// Summed ability values of opened units, in percent, rebuilt from scratch by
        /// setUnitIncreaseRate.
        /// </summary>
        private float m_fUnitAttackIncreaseRate;
        private float m_fUnitMoveSpeedIncreaseRate;
        private float m_fUnitCriticalPowerIncreaseRate;
        /// <summary>
        /// Attack from the level formula alone; m_dAttack is this plus every bonus.
        /// </summary>
        private double m_dLevelAttack;
        private double m_dAttack;
        /// <summary>
        /// Gold price of the next single level, which is getLevelPrice of the current level.
        /// </summary>
        private double m_dUpgradeCost;
        private double m_dNextLevelAttackValue;
        private double m_dCriticalDamage;
        private float m_fCriticalProbability = INIT_CRITICAL_PROBABILITY;
        private float m_fCriticalPower = INIT_CRITICAL_POWER;


        private int m_nUnitLength = 0;

        /// <summary>
        /// Bulk offers. The 10 and 100 levels hold the target level, while the max level holds the
        /// number of levels to add; a zero price means there is no offer.
        /// </summary>
        private int m_nNextOnceLevel10 = 0;
        private double m_dNextOncePrice10 = 0;

        private int m_nNextOnceLevel100 = 0;
        private double m_dNextOncePrice100 = 0;

        private int m_nNextOnceLevelMax = 0;
        private double m_dNextOncePriceMax = 0;

        /// <summary>
        /// Call counter and game-time stamp that decide whether calculOnceLevelUpPrice builds the
        /// bulk offers.
        /// </summary>
        private int m_nOnceCount = 0;
        private double m_dOnceTimer = 0;
        private float m_fMoveSpeed = INIT_MOVE_SPEED;

        /// <summary>
        /// Temporary skill bonuses in percent, set back to zero by setEndAttackIncrease and
        /// setEndCriticalIncrease.
        /// </summary>
        private float m_fSkillCriticalProIncrease = 0.0f;
        private float m_fSkillAttackIncrease = 0.0f;
        private float m_fSkillCriticalPowerIncrease = 0.0f;

        public HeroDataManager() { }

        /// <summary>
        /// Builds one HeroData per table row, grouped by Unit_Group, and reads the skill table; the
        /// level formulas are not run here.
        /// </summary>
        public void init()
        {


            m_pHeroDataList = new Dictionary<int, List<HeroData>>();

            HeroTable[] arrTable = DataTableManager.getInstance().dataTable.HeroUnit;

            // Counts table rows, which is the total number of units across all groups.
            m_nUnitLength = arrTable.Length;

            int category = 0;

            for (int i = 0; i < arrTable.Length; i++)
            {
                category = arrTable[i].Unit_Group;

                if (!m_pHeroDataList.ContainsKey(category))
                {
                    m_pHeroDataList[category] = new List<HeroData>();
                }

                HeroData data = new HeroData();
                data.init(arrTable[i]);
                data.Category = category;
                data.CharacterData = GameDataManager.getInstance().characterDataManager.getCharData(data.ResourceName);
                // The position in the group list, which changeUnit and openUnit use to find the
                // unit again.
                data.SubIndex = m_pHeroDataList[category].Count;

                // Each unit after the first in a group links to the one before it; the first unit
                // keeps PreHeroData unset.
                if (m_pHeroDataList[category].Count != 0)
                {
                    data.PreHeroData = m_pHeroDataList[category][m_pHeroDataList[category].Count - 1];
                }

                m_pHeroDataList[category].Add(data);
            }

            // Needs a group 0 with at least one row, or the indexer throws; that first unit starts
            // opened and equipped.
            m_pHeroDataList[0][0].open(true);
            m_pHeroDataList[0][0].equip(true);
            m_pCurrentSelectHeroData = m_pHeroDataList[0][0];

            // Depends on the open flag set just above, so the starting unit's ability already
            // counts.
            setUnitIncreaseRate();
            initSkillData();
            // The level is set directly, without setLevelData, so cost and attack stay zero until
            // initData runs.
            m_nLevel = 1;
        }

        public void initDataBinding()
        {
            // Must run before initData, the Level setter or any level-up, because getLevelPrice,
            // setTapDamage and the critical setters dereference the two managers stored here.
            m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;
            m_pTreasureDataManager = GameDataManager.getInstance().treasureDataManager;

            m_pTreasureDataManager.onUpdateHeroAssistTreasure += onUpdateHeroAssistTreasure;
            m_pMercenaryDataManager.onUpdateMercenarySkill += onUpdateHeroData;
            m_pMercenaryDataManager.MercenaryCombineManager.onUpdateHero += onUpdateHeroCombine;
        }

        /// <summary>
        /// Only buff types 0 and 3 are handled, recomputing tap damage or move speed; other types
        /// are ignored, and no listener is notified here.
        /// </summary>
        private void onUpdateHeroCombine(int nBuffType)
        {
            if(nBuffType == 0)
            {
                setTapDamage();
            }
            else if(nBuffType == 3)
            {
                setMove();
            }
        }

        public void setMove()
        {
            // Each bonus is a percentage of the base speed. For example, treasure 10, combine 0
            // and unit rate 20 give 3 + 0.3 + 0 + 0.6 = 3.9.
            float fTreasureValue = INIT_MOVE_SPEED * GameDataManager.getInstance().treasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_ALL_HERO_SPEED].Value * 0.01f;
            float fMercenaryManagerCombine = INIT_MOVE_SPEED * GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.MoveSpeed * 0.01f;
            float fUnitMoveSpeedIncreaseRate = INIT_MOVE_SPEED * m_fUnitMoveSpeedIncreaseRate * 0.01f;

            m_fMoveSpeed = INIT_MOVE_SPEED + fMercenaryManagerCombine + fTreasureValue + fUnitMoveSpeedIncreaseRate;
        }

        private void onUpdateHeroAssistTreasure(TreasureData pData)
        {
            // A treasure at level 1 always triggers a tap-damage recompute, whatever its index,
            // and then still goes through the index-specific branches below.
            if (pData.Level == 1)
            {
                setTapDamage();
            }

            if (pData.Level != 1 && pData.Index == 0)
            {
                setTapDamage();
            }
            else if (pData.Index == (int)E_TREASURE_INDEX.E_HERO_LEVEL_UP_COST)
            {
                // Only the single-level cost is refreshed; the bulk offers keep their old prices
                // until calculOnceLevelUpPrice runs again.
                m_dUpgradeCost = getLevelPrice(m_nLevel);
            }
            else if (pData.Index == (int)E_TREASURE_INDEX.E_HERO_TAP_DPS_PRO)
            {
                setCriticalProbability();
            }
            else if (pData.Index == (int)E_TREASURE_INDEX.E_HERO_TAP_DPS_POWER)
            {
                setCriticalPower();
            }
            else if (pData.Index == (int)E_TREASURE_INDEX.E_HERO_MOVE_SPEED)
            {
                setMove();
            }

            // Listeners are notified for every treasure update, including indexes that changed
            // nothing here.
            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        private void onUpdateElfData(ElfData pElfData)
        {
            // Ignores the elf data and recomputes tap damage from the current sources.
            setTapDamage();
        }

        public void initData()
        {
            // Runs setLevelData first, so attack, cost and the bulk offers exist before the
            // critical values, which read Attack.
            setLevelData();
            setCriticalProbability();
            setCriticalPower();
            setMove();
        }

        public void onUpdateHeroData()
        {
            // Recomputes only damage and critical values; move speed is left as it was.
            setTapDamage();
            setCriticalProbability();
            setCriticalPower();

            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        public void setUnitIncreaseRate()
        {
            Dictionary<int, List<HeroData>>.Enumerator pair = m_pHeroDataList.GetEnumerator();

            // Zeroed first so that repeated calls rebuild the sums instead of adding to them.
            // Opened units with an ability type other than the three checked add nothing.
            m_fUnitAttackIncreaseRate = 0;
            m_fUnitMoveSpeedIncreaseRate = 0;
            m_fUnitCriticalPowerIncreaseRate = 0;

            while (pair.MoveNext())
            {
                List<HeroData> pDataList = pair.Current.Value;
                for (int i = 0; i < pDataList.Count; i++)
                {
                    if (pDataList[i].isOpen)
                    {
                        if (pDataList[i].AbilityType == (int)E_HERO_ABILITY.E_ATTACK)
                        {
                            m_fUnitAttackIncreaseRate += pDataList[i].AbilityValue;
                        }
                        else if (pDataList[i].AbilityType == (int)E_HERO_ABILITY.E_CRITICAL)
                        {
                            m_fUnitCriticalPowerIncreaseRate += pDataList[i].AbilityValue;
                        }
                        else if (pDataList[i].AbilityType == (int)E_HERO_ABILITY.E_MOVE_SPEED)
                        {
                            m_fUnitMoveSpeedIncreaseRate += pDataList[i].AbilityValue;
                        }
                    }
                }
            }
        }

        private void initSkillData()
        {
            m_pHeroSkillData = new List<HeroSkillData>();

            HeroSkillTable[] arrTable = DataTableManager.getInstance().dataTable.HeroSkill;

            for (int i = 0; i < arrTable.Length; i++)
            {
                HeroSkillData data = new HeroSkillData();
                data.setTable(arrTable[i]);

                m_pHeroSkillData.Add(data);
            }
        }

        public void changeUnit(int nCategory, int nSubIndex)
        {
            // The old unit is unequipped before the new one is equipped, so at most one unit stays
            // equipped through this path. An out-of-range category or sub-index throws after the
            // old unit has already been unequipped. Nothing is saved here; equipUnit saves.
            if (m_pCurrentSelectHeroData != null)
            {
                m_pCurrentSelectHeroData.equip(false);
            }

            m_pCurrentSelectHeroData = m_pHeroDataList[nCategory][nSubIndex];
            m_pCurrentSelectHeroData.equip(true);

            if (onChangeHeroUnit != null)
            {
                onChangeHeroUnit(m_pCurrentSelectHeroData);
            }
        }

        public void openUnit(HeroData pHeroData)
        {
            // Without both an internet connection and a server connection, a failure popup is
            // shown and nothing is charged or opened.
            if (!GameTimer.Instance.isConnectInternet || !PlatformManager.Instance.IsConeectedServer)
            {
                PopupShopCommon pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMMON) as PopupShopCommon;
                pPopup.setData(LocalizeManager.getInstance().getText("TEXT_GAME_FAILED_DESC"));

                return;
            }

            // Not having enough Cash returns silently, with no popup.
            if (GameDataManager.getInstance().Cash < pHeroData.OpenPrice)
            {
                return;
            }

            // The price is kept before deduction so the same amount can be passed to
            // MemorySpeedCoin afterwards.
            int nMemoryCash = pHeroData.OpenPrice;
            GameDataManager.getInstance().Cash -= pHeroData.OpenPrice;

            int category = pHeroData.Category;
            int nSubIndex = pHeroData.SubIndex;
            // Looked up by Category and SubIndex, so the unit opened is the one stored in the
            // roster at that position.
            m_pHeroDataList[category][nSubIndex].open(true);

            // The new unit's ability must be summed before damage, speed and critical power are
            // recomputed from the rates.
            setUnitIncreaseRate();
            setTapDamage();
            setMove();
            setCriticalPower();

            // Saved both locally and to Firebase, base data first, then hero data.
            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveHeroData();

            FirebaseServer.Instance.SaveBaseData();
            FirebaseServer.Instance.SaveHeroData();

            MemoryServerManager.Instance.MemorySpeedCoin(nMemoryCash);

            PopupShopComplete pCompletePopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMPLETE) as PopupShopComplete;
            pCompletePopup.setData(pHeroData);

            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        /// <summary>
        /// Only stages 5, 15, 25 and 35 open a unit, the first one of groups 1 to 4; the range
        /// checks return early for the rest.
        /// </summary>
        public void checkStageClearOpenUnit(int nStage)
        {
            if(nStage < 5)
            {
                return;
            }

            if(nStage > 35)
            {
                return;
            }

            int nOpenIndex = getOpenStageIndex(nStage);

            if(nOpenIndex == -1)
            {
                return;
            }

            // An already opened unit is skipped. Otherwise the opening goes through openUnit, so
            // it faces the same connection and Cash checks and charges OpenPrice.
            if(m_pHeroDataList[nOpenIndex][0].isOpen)
            {
                return;
            }

            openUnit(m_pHeroDataList[nOpenIndex][0]);
        }

        private int getOpenStageIndex(int nStage)
        {
            switch(nStage)
            {
                case 5:
                    return 1;
                case 15:
                    return 2;
                case 25:
                    return 3;
                case 35:
                    return 4;
            }

            return -1;
        }

        public void equipUnit(HeroData pHeroData)
        {
            int category = pHeroData.Category;
            int nSubIndex = pHeroData.SubIndex;

            changeUnit(category, nSubIndex);
            // Only hero data is saved locally; the change is not sent to Firebase.
            LocalServer.getInstance().saveHeroData();
        }

        public void levelUp()
        {
            // Compared with the cached cost, so that cost must be current; setLevelData keeps it
            // in step with the level.
            if (GameDataManager.getInstance().Gold < m_dUpgradeCost)
            {
                return;
            }

            GameDataManager.getInstance().Gold -= m_dUpgradeCost;
            m_nLevel++;
            // Recomputes cost, attack and damage for the new level and rebuilds the bulk offers,
            // then notifies listeners.
            setLevelData();


            GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_HERO_LEVEL_UP, 1);
            SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_06, 1f);

            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_HERO_LEVEL_UP, 0, null);

            LocalServer.getInstance().getLocalGameRecord.AccumulateHeroLevel++;
            LocalServer.getInstance().saveGameRecord();


            PlatformManager.Instance.setAchievementHeroLevel();

            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveHeroData();
        }

        public void Resurrection()
        {
            ElfData LevelElfData = GameDataManager.getInstance().elfDataManager.LevelElf;

            // An elf level below E_LEVEL_1 resets the hero to level 1. Otherwise the level comes
            // from the elf's value, truncated to an int by the cast.
            if (LevelElfData.Level < (int)E_ELF_LEVEL.E_LEVEL_1)
            {
                m_nLevel = 1;
            }
            else
            {
                m_nLevel = (int)LevelElfData.Value((int)E_ELF_INDEX.E_ELF_RETROSPECT);
            }

            // Nothing is charged or saved here.
            setLevelData();
        }

        private void setLevelData()
        {
            // Cost and attack come first, because setTapDamage reads m_dLevelAttack and the bulk
            // offers depend on the new level.
            m_dUpgradeCost = getLevelPrice(m_nLevel);
            m_dLevelAttack = getLevelAttack(m_nLevel);
            // The gain from one more level. At level 1 it is getLevelAttack(2) minus
            // getLevelAttack(1) = 2 - 1 = 1.
            m_dNextLevelAttackValue = getLevelAttack(m_nLevel + 1) - m_dLevelAttack;
            setTapDamage();
            calculOnceLevelUpPrice();

            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        private double getLevelPrice(int nLevel)
        {
            // The base price grows 7.5% per level: level 1 costs 5, and level 10 costs 5 * 1.075^9
            // ≈ 9.59, which rounds to 10. The discount is treated as a fraction, so 0.1 removes
            // 10%.
            double dResult = (5d * Math.Pow(1.075f, (double)(nLevel - 1)));
            dResult -= dResult * m_pTreasureDataManager.getHeroLevelUpPriceDiscount();

            // An overflowing or NaN result is capped at double.MaxValue, so gold comparisons still
            // work.
            if (double.IsInfinity(dResult) || double.IsNaN(dResult))
            {
                dResult = double.MaxValue;
            }

            // Math.Round with no mode rounds midpoints to even.
            return Math.Round(dResult);
        }

        private double getLevelAttack(int nLevel)
        {
            // Attack is level times 1.05^level, rounded. Level 1 gives 1.05 → 1, level 2 gives
            // 2.205 → 2, and level 10 gives about 16.29 → 16.
            double dResult = Math.Round(nLevel * Math.Pow(1.05f, nLevel));

            if (double.IsInfinity(dResult) || double.IsNaN(dResult))
            {
                dResult = double.MaxValue;
            }

            return Math.Round(dResult);
        }

        /// <summary>
        /// The price is the cached sum from the last calculation, so a zero price, meaning no
        /// offer, makes this do nothing.
        /// </summary>
        public void onceLevelUp10()
        {
            if (m_dNextOncePrice10 <= 0 || GameDataManager.getInstance().Gold < m_dNextOncePrice10)
            {
                return;
            }

            // Uses the price cached at the last offer build, not a fresh sum for the current
            // level.
            GameDataManager.getInstance().Gold -= m_dNextOncePrice10;
            m_nLevel += 10;
            GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_HERO_LEVEL_UP, 10);

            // setLevelData already calls calculOnceLevelUpPrice, and calling it again at the same
            // game time raises the counter, so after this second call the offers are usually
            // built.
            setLevelData();
            calculOnceLevelUpPrice();

            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_HERO_LEVEL_UP, 0, null);

            LocalServer.getInstance().getLocalGameRecord.AccumulateHeroLevel += 10;
            LocalServer.getInstance().saveGameRecord();


            PlatformManager.Instance.setAchievementHeroLevel();

            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveHeroData();
        }

        public void onceLevelUp100()
        {
            // Same flow as onceLevelUp10, with the 100-level offer.
            if (m_dNextOncePrice100 <= 0 || GameDataManager.getInstance().Gold < m_dNextOncePrice100)
            {
                return;
            }

            GameDataManager.getInstance().Gold -= m_dNextOncePrice100;
            m_nLevel += 100;
            GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_HERO_LEVEL_UP, 100);

            setLevelData();
            calculOnceLevelUpPrice();

            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_HERO_LEVEL_UP, 0, null);

            LocalServer.getInstance().getLocalGameRecord.AccumulateHeroLevel += 100;
            LocalServer.getInstance().saveGameRecord();


            PlatformManager.Instance.setAchievementHeroLevel();

            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveHeroData();
        }

        public void onceLevelUpMax()
        {
            // There is no zero-price check here. When no max offer exists, it charges 0 and adds 0
            // levels, but the message, record save, achievement and data saves still run.
            if (GameDataManager.getInstance().Gold < m_dNextOncePriceMax)
            {
                return;
            }

            GameDataManager.getInstance().Gold -= m_dNextOncePriceMax;
            // m_nNextOnceLevelMax is a count of levels to add, unlike the target levels kept for
            // the 10 and 100 offers.
            m_nLevel += m_nNextOnceLevelMax;
            GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_HERO_LEVEL_UP, m_nNextOnceLevelMax);

            LocalServer.getInstance().getLocalGameRecord.AccumulateHeroLevel += m_nNextOnceLevelMax;

            setLevelData();
            calculOnceLevelUpPrice();

            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_HERO_LEVEL_UP, 0, null);

            LocalServer.getInstance().saveGameRecord();


            PlatformManager.Instance.setAchievementHeroLevel();

            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveHeroData();
        }

        private void calculOnceLevelUpPrice()
        {
            // All offers are cleared first, so any early return reports zeros.
            m_nNextOnceLevel10 = 0;
            m_dNextOncePrice10 = 0;

            m_nNextOnceLevel100 = 0;
            m_dNextOncePrice100 = 0;

            m_nNextOnceLevelMax = 0;
            m_dNextOncePriceMax = 0;

            // Bulk prices are only built when this runs twice within half a second of game time; a
            // single call resets the counter, so the 10, 100 and max offers stay zero and
            // listeners get the zero offers, which hides the bulk buttons.
            if (m_nOnceCount == 0 || GameDataManager.getInstance().CurrentTime - m_dOnceTimer < 0.5f)
            {
                // The counter goes up on the first call and on each call less than 0.5 seconds of
                // game time after the previous one. A later call sets it back to 0, and that call
                // builds nothing; the call after it starts the count at 1 again.
                m_nOnceCount++;
                m_dOnceTimer = GameDataManager.getInstance().CurrentTime;
            }
            else
            {
                m_dOnceTimer = 0;
                m_nOnceCount = 0;
            }

            // Fewer than two quick calls: listeners get the all-zero offers.
            if (m_nOnceCount < 2)
            {
                if (onOnceUpgradeData != null)
                    onOnceUpgradeData(m_nNextOnceLevel10, m_dNextOncePrice10, m_nNextOnceLevel100, m_dNextOncePrice100, m_nNextOnceLevelMax, m_dNextOncePriceMax);

                return;
            }

            double dTotalPrice = 0;
            // Counting starts at the level above the current one, so the first price added is
            // getLevelPrice(m_nLevel + 1), not the current UpgradeCost.
            int nOnceCount = 1;

            // Prices are summed until the running total passes the player's Gold; an overflowing
            // total becomes Infinity, which also ends the loop.
            while (dTotalPrice <= GameDataManager.getInstance().Gold)
            {
                double dPrice = getLevelPrice(m_nLevel + nOnceCount);
                dTotalPrice += dPrice;

                if (dTotalPrice > GameDataManager.getInstance().Gold)
                {
                    break;
                }

                // The max offer is cleared on every affordable step and set again only on steps of
                // at least 3 other than 10 and 100. So if exactly 10 or 100 levels are affordable,
                // the max offer ends at zero.
                m_nNextOnceLevelMax = 0;
                m_dNextOncePriceMax = 0;

                if (nOnceCount == 10)
                {
                    // The 10 and 100 offers record the target level and the total price of those
                    // many levels.
                    m_nNextOnceLevel10 = m_nLevel + 10;
                    m_dNextOncePrice10 = dTotalPrice;
                }
                else if (nOnceCount == 100)
                {
                    m_nNextOnceLevel100 = m_nLevel + 100;
                    m_dNextOncePrice100 = dTotalPrice;
                }
                else if (nOnceCount >= 3)
                {
                    // Counts 1 and 2 never produce a max offer, so at least 3 affordable levels
                    // are needed.
                    m_nNextOnceLevelMax = nOnceCount;
                    m_dNextOncePriceMax = dTotalPrice;
                }

                nOnceCount++;
            }

            if (onOnceUpgradeData != null)
            {
                onOnceUpgradeData(m_nNextOnceLevel10, m_dNextOncePrice10,
                    m_nNextOnceLevel100, m_dNextOncePrice100,
                    m_nNextOnceLevelMax, m_dNextOncePriceMax);
            }
        }

        public void setTapDamage()
        {
            // Most bonuses are percentages of the level attack. getHeroTapDpsIncreaseRate is used
            // without the 0.01 factor, so it acts as a fraction.
            double dMercenaryTapDpsIncrease = m_dLevelAttack * (m_pMercenaryDataManager.TapDpsIncrease) * 0.01f;
            double dTapDpsIncreaseByAttackSkill = m_dLevelAttack * m_fSkillAttackIncrease * 0.01f;
            double dHeroTapDpsDpsIncrease = m_dLevelAttack * (float)(GameDataManager.getInstance().treasureDataManager.increaseDamage) * 0.01f;
            double dHeroTapDpsIncreaseRate = m_dLevelAttack * (GameDataManager.getInstance().treasureDataManager.getHeroTapDpsIncreaseRate());
            double dMercenaryCombine = m_dLevelAttack * (GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.TapIncrease) * 0.01f;
            double dUnitAttackIncreaseRate = m_dLevelAttack * m_fUnitAttackIncreaseRate * 0.01f;

            // Level attack plus all percentage bonuses is rounded, then a flat mercenary amount is
            // added. For example, level attack 100 with unit rate 20 and mercenary 10, and nothing
            // else, gives 130.
            m_dAttack = Math.Round(m_dLevelAttack + dUnitAttackIncreaseRate + dMercenaryTapDpsIncrease + dTapDpsIncreaseByAttackSkill + dHeroTapDpsDpsIncrease + dHeroTapDpsIncreaseRate + dMercenaryCombine) + m_pMercenaryDataManager.MercenaryAttackTapDpsAdd;

            if (double.IsInfinity(m_dAttack) || double.IsNaN(m_dAttack))
            {
                m_dAttack = double.MaxValue;
            }

            // Critical damage is derived from Attack, so it has to be recomputed after m_dAttack
            // changes.
            setCriticalPower();
        }

        public bool isCritical()
        {
            // Draws a percent value, so the critical chance equals m_fCriticalProbability percent.
            // The value is not clamped, and 100 or more makes nearly every tap critical.
            float fTest = UnityEngine.Random.Range(0.0f, 100.0f);

            if (fTest < m_fCriticalProbability)
            {
                return true;
            }

            return false;
        }

        public void setSkillAttackIncrease(float fValue)
        {
            // The treasure E_HERO_TAP_DPS_DAMAGE value is added to the skill value while the skill
            // is active. setEndAttackIncrease zeroes both parts together.
            m_fSkillAttackIncrease = fValue + m_pTreasureDataManager.TreasureList[(int)E_TREASURE_INDEX.E_HERO_TAP_DPS_DAMAGE].Value;
            setTapDamage();

            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        public void setEndAttackIncrease()
        {
            m_fSkillAttackIncrease = 0;
            setTapDamage();

            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        public void setSkillCriticalIncrease(float fPro, float fPower)
        {
            m_fSkillCriticalProIncrease = fPro;
            // While the skill is active, the value of treasure slot 6 is added to the skill's
            // power.
            m_fSkillCriticalPowerIncrease = fPower + m_pTreasureDataManager.TreasureList[6].Value;
            setCriticalProbability();
            setCriticalPower();

            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        public void setEndCriticalIncrease()
        {
            m_fSkillCriticalProIncrease = 0;
            m_fSkillCriticalPowerIncrease = 0;
            setCriticalProbability();
            setCriticalPower();

            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        public void setCriticalProbability()
        {
            // Flat sum of percentage points from base, skill, mercenaries and treasures.
            m_fCriticalProbability = INIT_CRITICAL_PROBABILITY +
                                     m_fSkillCriticalProIncrease +
                                     m_pMercenaryDataManager.CriticalProbabilityIncrease +
                                     m_pTreasureDataManager.getCriticalProbabilityIncrease();
        }

        public void setCriticalPower()
        {
            m_fCriticalPower = INIT_CRITICAL_POWER +
                               m_fSkillCriticalPowerIncrease +
                               m_pMercenaryDataManager.CriticalDamageIncrease +
                               m_pTreasureDataManager.getCriticalDamageIncrease() +
                               m_fUnitCriticalPowerIncreaseRate;

            // Power is a percent bonus. With power 20, the multiplier is 1.2, so an Attack of 130
            // gives critical damage of 156.
            float fIncreaseRate = 1 + (m_fCriticalPower) * 0.01f;
            m_dCriticalDamage = Attack * (fIncreaseRate);
        }

        public void resetCoolTime()
        {
            // Forwards the reset to every skill in table order.
            for (int i = 0; i < m_pHeroSkillData.Count; i++)
            {
                m_pHeroSkillData[i].resetCoolTime();
            }
        }

        /// <summary>
        /// Fires the update event without recomputing anything.
        /// </summary>
        public void updateHeroData()
        {
            if (onHeroDataUpdate != null)
            {
                onHeroDataUpdate();
            }
        }

        //---------------------------------------
        //                 Get...
        //---------------------------------------

        public double LevelAttact
        {
            get { return m_dLevelAttack; }
        }

        public double Attack
        {
            get { return m_dAttack; }
        }

        public double NextLevelAttackValue
        {
            get { return m_dNextLevelAttackValue; }
        }

        public double CriticalAttack
        {
            get { return m_dCriticalDamage; }
        }

        public double UpgradeCost
        {
            get { return m_dUpgradeCost; }
        }

        public int Level
        {
            get { return m_nLevel; }
            set
            {
                m_nLevel = value;
                // Setting the level recomputes cost, attack and offers, so the bindings from
                // initDataBinding must already be in place.
                setLevelData();
            }
        }

        public float CriticalProbability
        {
            get { return m_fCriticalProbability; }
        }

        public float CriticalPower
        {
            get { return m_fCriticalPower; }
        }

        public float UnitAttackIncreaseRate
        {
            get { return m_fUnitAttackIncreaseRate; }
        }

        public int UnitLength
        {
            get { return m_nUnitLength; }
        }

        public float MoveSpeed
        {
            get { return m_fMoveSpeed; }
            // A value set here lasts only until the next setMove recomputes it.
            set { m_fMoveSpeed = value; }
        }

        //---------------------------------------
        //                 유닛데이터
        //---------------------------------------

        public HeroData CurrentSelectHeroData
        {
            get { return m_pCurrentSelectHeroData; }
        }

        /// <summary>
        /// The live dictionary is returned, so callers that change it change the roster.
        /// </summary>
        public Dictionary<int, List<HeroData>> HeroDataList
        {
            get { return m_pHeroDataList; }
        }

        public List<HeroSkillData> HeroSkillList
        {
            get { return m_pHeroSkillData; }
        }

        //---------------------------------------
        //               Remove... 
        //---------------------------------------

        public void remove()
        {
            // Clears listeners, manager links and the rosters after calling remove on every unit
            // and skill; init and initDataBinding must run again before the manager is used.
            m_nLevel = 0;
            onHeroDataUpdate = null;
            onChangeHeroUnit = null;
            onOnceUpgradeData = null;

            m_pMercenaryDataManager = null;
            m_pTreasureDataManager = null;

            m_pCurrentSelectHeroData = null;


            if (m_pHeroDataList != null)
            {
                Dictionary<int, List<HeroData>>.Enumerator pair = m_pHeroDataList.GetEnumerator();
                while (pair.MoveNext())
                {
                    List<HeroData> pList = pair.Current.Value;

                    for (int i = 0; i < pList.Count; i++)
                    {
                        if (pList[i] != null)
                        {
                            pList[i].remove();
                        }
                    }

                    pList.Clear();
                }
                m_pHeroDataList = null;
            }

            if (m_pHeroSkillData != null)
            {
                for (int i = 0; i < m_pHeroSkillData.Count; i++)
                {
                    if (m_pHeroSkillData[i] != null)
                    {
                        m_pHeroSkillData[i].remove();
                    }
                }


                m_pHeroSkillData.Clear();
                m_pHeroSkillData = null;
            }
        }
    }
}
