/*
 * Computes currency rewards: idle gold earned while offline, and gold for watching ads from the
 * shop or the elf. init caches the data managers and must run before the gold methods.
 * checkOfflineGold reads and advances the saved offline timestamp. The shop timer methods compare
 * saved ad timers with the current game time.
 */
using UnityEngine;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;
namespace com.alrivex.battlecat.game
{
	public class GoodsAssist 
	{
		private float m_fAdsTimer;
        private StageDataManager m_pStageDataManager;
        private HeroDataManager m_pHeroDataManager;
        private MercenaryDataManager m_pMercenaryDataManager;
		public GoodsAssist()
		{
		}
		public void init()
		{
            m_pStageDataManager = GameDataManager.getInstance().stageDataManager;
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;
		}

        /// <summary>
        /// true 일때 동작
        /// </summary>
        /// <returns></returns>
        public double checkOfflineGold()
        {                                
            // These early returns give 0 without touching the timestamp: when server time is
            // unavailable, when no timestamp was ever saved, or when under 60 s have passed.
            // Elapsed time keeps building up for a later call.
            if (GameTimer.Instance.isServerTime() == false) 
                return 0;

            if (LocalServer.getInstance().getLocalPlayerBaseData.LastOfflineUpdate == 0)
                return 0;

            //현재 시간까지 지난 시간 초 계산
            double fTimer = System.Math.Round(GameDataManager.getInstance().CurrentTime - LocalServer.getInstance().getLocalPlayerBaseData.LastOfflineUpdate);

            if (fTimer < 60f)//분오프라인 기준으로 보상
                return 0;
                       
            double dGold = m_pStageDataManager.getStageBaseGold();
            //동시에 최대 계산가능한 방치 시간(초) max limit system
            double dIdleMax = 259200d;//3일
            float fKill = 1f;
            // If hero attack plus mercenary DPS is 0, the HP ÷ 0 division is infinite in double
            // math, so the reward comes out 0 while the timestamp still advances.
            double dDamage = m_pHeroDataManager.Attack + m_pMercenaryDataManager.TotalMercenaryDps;

            // Gold per kill × capped seconds ÷ seconds per kill, where seconds per kill is monster
            // HP ÷ damage + 0.5. For example, gold 10, 3600 s, HP 100 and damage 50 give 10 × 3600
            // ÷ 2.5 = 14400.
            double dResultGold = System.Math.Round(dGold * System.Math.Min(fTimer, dIdleMax) * fKill / (m_pStageDataManager.getStageBaseMonsterHp() / dDamage + 0.5));
            // Scaled by treasure entry 19's Value as a percent after rounding, so a Value of 20
            // turns 14400 into 17280, and the result can be fractional.
            dResultGold = dResultGold * ( 1f + (GameDataManager.getInstance().treasureDataManager.TreasureList[19].Value * 0.01f));
            // Advancing and saving the timestamp makes an immediate second call return 0.
            LocalServer.getInstance().getLocalPlayerBaseData.LastOfflineUpdate = GameDataManager.getInstance().CurrentTime;
            LocalServer.getInstance().saveBaseData();
            return dResultGold;
        }
        public void update(float fElapsed)
        {    
        }
        private void checkAdsElf()
        {
        }
        
        /// <summary>
        /// 상점에서 골드, 큐브 각각 제한시간 체크
        /// </summary>
        /// <returns></returns>
        public double isAdsGoldFromShop()
        {
            // Seconds until the shop gold ad timer: positive while the stored time is still ahead
            // of now, zero or negative otherwise.
            return LocalServer.getInstance().getLocalPlayerBaseData.AdsGoldViewTimer - GameDataManager.getInstance().CurrentTime;
        }
        public double isAdsCashFromShop()
        {
            return LocalServer.getInstance().getLocalPlayerBaseData.AdsCashViewTimer - GameDataManager.getInstance().CurrentTime;
        }
        
        public double getAdsGoldFromShop()
        {
            // Stage base gold × AD_SHOP_GOLD, raised by treasure entry 21's Value as a percent;
            // for example, a Value of 10 multiplies by 1.1.
            double fData = m_pStageDataManager.getStageBaseGold() * GameData.AD_SHOP_GOLD;
            fData = fData * (1 + (GameDataManager.getInstance().treasureDataManager.TreasureList[21].Value * 0.01f));
            return fData;
        }
        public int getAdsCashFromShop()
        {
            int nData = 5;
            return nData;
        }
        public double getAdsGoldFromElf()
        {
            // Same formula as the shop reward, but with AD_ELF_GOLD.
            double fData = m_pStageDataManager.getStageBaseGold() * GameData.AD_ELF_GOLD;
            fData = fData * (1 + (GameDataManager.getInstance().treasureDataManager.TreasureList[21].Value * 0.01f));
            return fData;
        }
        public void getAdsCashFromElf()
        {
        }
        public void getNormalGiftGold()
        {
        }
        public void getNormalGiftCash()
        {
        }
        public void remove()
		{
		}
	}
}
