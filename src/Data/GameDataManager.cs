/*
 * Static store of currencies, resurrection state and gold-sole buff timing, and owner of the data
 * managers. On first use, getInstance creates and initializes the managers in a fixed order, binds
 * hero and mercenary data, loads saved hero data, and runs the daily reset when GameTimer reports
 * a new day. The currency setters notify listeners through the onUpdate callbacks. remove tears
 * the managers down and clears the instance, so the next getInstance starts over.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.server;

namespace com.alrivex.battlecat.data
{
    public class GameDataManager
    {
        public onUpdateGold onUpdateGold = null;
        public onUpdateCash onUpdateCash = null;
        public onUpdateKey onUpdateKey = null;
        /// <summary>
        /// Assigned before initData runs, so getInstance calls made during manager init return this
        /// partly built object.
        /// </summary>
        public static GameDataManager m_pInstance = null;

		double m_dGold = 0;
		int m_nFreeCash = 0;
        int m_nCash = 0;
        int m_nKey = 0;
        int m_nResurrection = 0;
        int m_nGameLevel = 1;
        int m_nGoldSoleCount = 0;
        double m_dViewGoldSoleTime = 0;
        double m_dEndGoldSoleTime = 0;
        int m_nAttendance = 0;
        bool m_bAttendReward = false;
        E_LOCAL_TYPE m_eLang = E_LOCAL_TYPE.E_KR;
        
        HeroDataManager m_pHeroDataManager = null;
        MercenaryDataManager m_pMercenaryDataManager = null;
        TreasureDataManager m_pTreasureDataManager = null;
        StageDataManager m_pStageDataManager = null;
        CharacterDataManager m_pCharacterDataManager = null;
        ElfDataManager m_pElfDataManager = null;
        ShopDataManager m_pShopDataManager = null;
        DailyMissionDataManager m_pDailyMissionDataManager = null;
        TodayAttendData m_pTodayAttendData = null;

        #region DataManager
        public HeroDataManager heroDataManager { get { return m_pHeroDataManager; } }
        public MercenaryDataManager mercenaryDataManager { get { return m_pMercenaryDataManager; } }
        public TreasureDataManager treasureDataManager { get { return m_pTreasureDataManager; } }
        public StageDataManager stageDataManager { get { return m_pStageDataManager; } }
        public ElfDataManager elfDataManager { get { return m_pElfDataManager; } }
        public ShopDataManager shopDataManager { get { return m_pShopDataManager; } }
        public DailyMissionDataManager dailyMissionDataManager { get { return m_pDailyMissionDataManager; } }
        public TodayAttendData todayAttendData { get { return m_pTodayAttendData; } }
        #endregion

        #region Resurrection
        public void VirtualResurrection()
        {
            // Grants the same key reward as Resurrection, (currentMainStage + 1) * 10, without
            // resetting gold or calling any manager's Resurrection.
            Key += (stageDataManager.currentMainStage + 1 )* 10;
        }
        /// <summary>
        /// Sets gold to zero, which notifies listeners and broadcasts E_GET_GOLD. It then calls
        /// Resurrection on the hero and mercenary managers, counts the resurrection, adds keys and
        /// resets the stage manager. The returned value is the key amount added.
        /// </summary>
        public int Resurrection()
        {
            Gold = 0;

            m_pHeroDataManager.Resurrection();
            m_pMercenaryDataManager.Resurrection();

            m_nResurrection += 1;

            // Computed before StageDataManager.Resurrection runs, so the reward uses the current
            // stage; e.g. currentMainStage 4 yields 50 keys.
            int nKey = (stageDataManager.currentMainStage + 1) * 10;
            Key += nKey;
            
            m_pStageDataManager.Resurrection();


            return nKey;
        }
        #endregion

        #region 골드 솔트
        public int GoldSoleCount
        {
            set { m_nGoldSoleCount = value; }
            get { return m_nGoldSoleCount; }
        }

        public double ViewGoldSoleTime
        {
            set
            {
                m_dViewGoldSoleTime = value;
                // The buff window is 7200 seconds of CurrentTime, two hours, after the assigned
                // value.
                m_dEndGoldSoleTime = m_dViewGoldSoleTime + 7200;
            }
            get { return m_dViewGoldSoleTime; }
        }
        public double EndGoldSoleTime
        {
            get { return m_dEndGoldSoleTime; }
        }

        public bool isGoldSoleBuff
        {
            get
            {
                // Both values are GameTimer seconds, so the buff ends exactly when CurrentTime
                // reaches EndGoldSoleTime; the zeros written by setNewDay make this false.
                return (CurrentTime < m_dEndGoldSoleTime);
            }
        }
        #endregion

        #region TERR Property
        public double Gold { get { return m_dGold; } 
		set {
                m_dGold = value;
                if(onUpdateGold != null)
                {
                    onUpdateGold();
                }

                // Overflowing arithmetic is capped at double.MaxValue instead of storing infinity
                // or NaN.
                if (Double.IsInfinity(m_dGold) || Double.IsNaN(m_dGold))
                    m_dGold = double.MaxValue;
                
                // E_GET_GOLD is broadcast on every assignment, including Resurrection setting gold
                // to zero.
                MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_GET_GOLD, 0, null);
            } 
		}
		public int FreeCash { get { return m_nFreeCash; } 
		set {
                m_nFreeCash = value;
                if(onUpdateCash != null)
                {
                    onUpdateCash();
                }
            }
		}
        public int InappCash
        {
            get { return m_nCash; }
            set
            {
                m_nCash = value;
                if (onUpdateCash != null)
                {
                    onUpdateCash();
                }
            }
        }

        public int Cash
        {
            // Spendable cash is free plus in-app.
            get { return m_nFreeCash + m_nCash; }
            set
            {
                // Assignments are applied as a difference. Decreases come out of in-app cash
                // first, with any shortfall taken from free cash, and increases go to in-app cash.
                // E.g. with free 10 and in-app 5: setting 12 leaves in-app 2; setting 7 leaves
                // in-app 0 and free 7; setting 20 leaves in-app 10.
                int cnt = (m_nFreeCash + m_nCash) - value;
                m_nCash -= cnt;
                if (m_nCash < 0)
                {
                    m_nFreeCash += m_nCash;
                    m_nCash = 0;
                }
                if (onUpdateCash != null)
                {
                    onUpdateCash();
                }
            }
        }

        /// <summary>
        /// Unlike Gold, Key has no overflow cap and broadcasts no message; only onUpdateKey fires.
        /// </summary>
        public int Key { 
            get { return m_nKey; }
            set
            {
                m_nKey = value;
                if(onUpdateKey != null)
                {
                    onUpdateKey();
                }
            }
        }

        /// <summary>
        /// Plain counter with no notification; Resurrection increments it by one.
        /// </summary>
        public int ResurrectionCount { 
            get { return m_nResurrection; } 
            set { m_nResurrection = value; } 
        }

        public int GameLevel
        {
            get { return m_nGameLevel; }
            set { m_nGameLevel = value; }
        }
        #endregion

        #region Time
        public double CurrentTime
        {
            // Seconds from GameTimer, shifted by its INIT_TIME hours; every time field here uses
            // this scale.
            get { return GameTimer.Instance.CurrentTime; }
        }
        
        #endregion

        public CharacterDataManager characterDataManager
        {
            get
            {
                return m_pCharacterDataManager;
            }
        }

        #region 초기화
        private GameDataManager()
        {

        }

        public static GameDataManager getInstance()
        {
            if (m_pInstance == null)
            {
                m_pInstance = new GameDataManager();
                // initData runs once per instance; after remove, a later call builds and
                // initializes a fresh one.
                m_pInstance.initData();
            }

            return m_pInstance;
        }

        public void setGameTime(Action pReturnComplete)
        {

        }

        private void initData()
        {
            // The character manager comes first because ElfDataManager.init reads
            // characterDataManager.CharacterList through getInstance.
            if (m_pCharacterDataManager == null)
            {
                m_pCharacterDataManager = new CharacterDataManager();
                m_pCharacterDataManager.init();
            }

            if (m_pHeroDataManager == null)
            {
                m_pHeroDataManager = new HeroDataManager();
                m_pHeroDataManager.init();
            }

            if (m_pMercenaryDataManager == null)
            {
                m_pMercenaryDataManager = new MercenaryDataManager();
                m_pMercenaryDataManager.init();
            }

            if (m_pTreasureDataManager == null)
            {
                m_pTreasureDataManager = new TreasureDataManager();
                m_pTreasureDataManager.init();
            }

            if (m_pStageDataManager == null)
            {
                m_pStageDataManager = new StageDataManager();
                m_pStageDataManager.init();
            }

            if (m_pElfDataManager == null)
            {
                m_pElfDataManager = new ElfDataManager();
                m_pElfDataManager.init();
            }
            
            if (m_pShopDataManager == null)
            {
                m_pShopDataManager = new ShopDataManager();
                m_pShopDataManager.init();
            }

            if (m_pDailyMissionDataManager == null)
            {
                m_pDailyMissionDataManager = new DailyMissionDataManager();
                m_pDailyMissionDataManager.init();
            }
            
            if(m_pTodayAttendData == null)
            {
                m_pTodayAttendData = new TodayAttendData();
            }

            initDataBind();

            initLocalServerData();
            setData();

            

            // The daily reset runs only after every manager exists, because setNewDay resets daily
            // missions and writes local player data. checkNewDay returns false unless server time
            // was obtained.
            if (GameTimer.Instance.checkNewDay())
            {
                setNewDay();
            }
            
        }


        /// <summary>
        /// Clears the gold-sole count and buff window, resets daily missions, and restores five
        /// combine hints and five free shop gold and cash uses. It then stamps LoginTime with
        /// CurrentTime and saves; that LoginTime is what the next checkNewDay compares against.
        /// </summary>
        public void setNewDay()
        {
            m_nGoldSoleCount = 0;
            m_dViewGoldSoleTime = 0;
            m_dEndGoldSoleTime = 0;

            m_pDailyMissionDataManager.resetData();

            LocalServer.getInstance().getLocalCombineManager.nHintCount = 5;
            LocalServer.getInstance().saveCombineData();

            LocalServer.getInstance().getLocalPlayerBaseData.ShopFreeGoldCount = 5;
            LocalServer.getInstance().getLocalPlayerBaseData.ShopFreeCashCount = 5;

            LocalServer.getInstance().getLocalPlayerBaseData.LoginTime = CurrentTime;
            LocalServer.getInstance().saveBaseData();
        }

        private void initLocalServerData()
        {
            LocalServer.getInstance().LoadHeroData();
        }

        private void setData()
        {
            m_pHeroDataManager.initData();
            m_pMercenaryDataManager.initData();
        }

        private void initDataBind()
        {
            m_pHeroDataManager.initDataBinding();
            m_pMercenaryDataManager.initDataBinding();
            m_pHeroDataManager.onUpdateHeroData();
        }
        #endregion

        #region 제거
        /// <summary>
        /// Tears down the managers, zeroes gold and cash and drops the callbacks. Clearing
        /// m_pInstance makes the next getInstance rebuild everything.
        /// </summary>
        public void remove()
        {
            if (m_pHeroDataManager != null)
            {
                m_pHeroDataManager.remove();
                m_pHeroDataManager = null;
            }
            if (m_pMercenaryDataManager != null)
            {
                m_pMercenaryDataManager.remove();
                m_pMercenaryDataManager = null;
            }
            if (m_pTreasureDataManager != null)
            {
                m_pTreasureDataManager.remove();
                m_pTreasureDataManager = null;
            }
            if (m_pStageDataManager != null)
            {
                m_pStageDataManager.remove();
                m_pStageDataManager = null;
            }
            if (m_pCharacterDataManager != null)
            {
                m_pCharacterDataManager.remove();
                m_pCharacterDataManager = null;
            }
            if (m_pElfDataManager != null)
            {
                m_pElfDataManager.remove();
                m_pElfDataManager = null;
            }
            if (m_pShopDataManager != null)
            {
                m_pShopDataManager.remove();
                m_pShopDataManager = null;
            }
            if(m_pDailyMissionDataManager != null)
            {
                m_pDailyMissionDataManager.remove();
                m_pDailyMissionDataManager = null;
            }
			

			// Fields are cleared directly, so no listener fires and no E_GET_GOLD message is sent.
			m_dGold = 0;
			m_nFreeCash = 0;
            m_nCash = 0;

            onUpdateGold = null;
            onUpdateCash = null;
            onUpdateKey = null;
            m_pInstance = null;
        }

        /// <summary>
        /// Formats seconds as [hh:][mm:]ss with leading zeros, truncating fractions, dropping hours
        /// when zero and dropping minutes when both are zero. E.g. 3725 gives 01:02:05, 65 gives
        /// 01:05, 5 gives 05, and a negative input gives an empty string. Hours above 99 print all
        /// their digits.
        /// </summary>
        public string getRemainTime(double dRemainTime)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (dRemainTime < 0)
            {
                return string.Empty;
            }

            int hour = (int)(dRemainTime / 3600);
            dRemainTime -= (hour * 3600);
            int minute = (int)(dRemainTime / 60);
            dRemainTime -= (minute * 60);
            int second = (int)dRemainTime;
            sb.Remove(0, sb.Length);
            if (hour != 0)
            {
                if (hour < 10)
                {
                    sb.Append("0").Append(hour.ToString()).Append(":");
                }
                else
                {
                    sb.Append(hour.ToString()).Append(":");
                }
            }

            if (minute != 0 || hour != 0)
            {
                if (minute < 10)
                {
                    sb.Append("0").Append(minute.ToString()).Append(":");
                }
                else
                {
                    sb.Append(minute.ToString()).Append(":");
                }
            }

            if (second < 10)
            {
                sb.Append("0").Append(second.ToString());
            }
            else
            {
                sb.Append(second.ToString());
            }

            return sb.ToString();
        }
        #endregion
    }
}
