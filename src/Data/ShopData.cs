/*
 * Tracks the runtime state of one shop item on top of its ShopTable row: how many are held and
 * bought, and whether its timed effect is active. Activation lasts until m_dEndTime, which each
 * use extends, or until m_dAdsEndTime, which an ad reward sets. All time checks compare against
 * GameDataManager's CurrentTime in seconds. The cool-time-full item is handled as a consumable
 * with no timer. setTable must be called before any property, since the properties read the table.
 */
using System.Collections.Generic;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using UnityEngine;
using System.Text;

namespace com.alrivex.battlecat.data
{
    public class ShopData
    {
        public onBuyShopData onBuyShopData;

        private ShopTable m_pShopTable;

        private double m_dEndTime;
        private double m_dAdsEndTime;
        private bool m_bUseItem;
        private int m_nBuyCount;
        private int m_nCount;  

        private StringBuilder m_pRemainTime = new StringBuilder();

        public ShopData()
        {
        }

        public void setTable(ShopTable pTable)
        {
            m_pShopTable = pTable;
        }

        public void setLocalData(double dEndTime, int nBuyCount)
        {
            m_dEndTime = dEndTime;
            m_nBuyCount = nBuyCount;


            // The cool-time-full item never restores a running timer; loading always leaves it
            // inactive with zero end time and zero buy count.
            if (Index == (int)E_ITEM_TYPE.E_COOLTIM_FULL)
            {
                m_dEndTime = 0;
                m_nBuyCount = 0;
                m_bUseItem = false;
            }
            else {
                // Other items are active while the saved end time has not passed; equal times
                // still count as active.
                if (GameDataManager.getInstance().CurrentTime > m_dEndTime)
                {
                    m_bUseItem = false;
                }else {
                    m_bUseItem = true;
                }
            }     
        }

        public void useAdsAutoShopItem()
        {
            // An ad grants a 60 second window that action checks alongside the paid end time.
            m_dAdsEndTime = GameDataManager.getInstance().CurrentTime + 60;
            m_bUseItem = true;
        }

        public void updateData()
        {
            if (Index == (int)E_ITEM_TYPE.E_COOLTIM_FULL)
            {
                // Rewrites Function on the table row itself to base gold times 5000;
                // ShopDataManager shows this amount in its gold effect.
                m_pShopTable.Function = GameDataManager.getInstance().stageDataManager.getStageBaseGold() * 5000;
            }
        }

        public void useShopItem()
        {
            if (Index == (int)E_ITEM_TYPE.E_COOLTIM_FULL)
            {
                m_nCount--;
                m_dEndTime = 0;
                m_bUseItem = false;
                return;
            }

            // Time stacks: with CurrentTime 1000 and Function 600, an expired end of 900 becomes
            // 1600, while an active end of 1200 becomes 1800.
            if (GameDataManager.getInstance().CurrentTime > m_dEndTime)
            {
                m_dEndTime = GameDataManager.getInstance().CurrentTime + m_pShopTable.Function;
            }else {
                m_dEndTime += m_pShopTable.Function;
            }

            // Items paid through in-app purchase keep no end time even though the use flag is set.
            if (PriceType == (int)E_PRICE_TYPE.E_PRICE_TYPE_IAP)
            {
                m_dEndTime = 0;
            }
            
            m_bUseItem = true;
            m_nCount--;
        }

        public void buyItem()
        {
            m_nBuyCount++;
            m_nCount++;

            if (onBuyShopData != null)
            {
                onBuyShopData(this);
            }
        }

        public void action(float fElapsed)
        {
            if (m_bUseItem == false)
                return;

            // Deactivates only when both the paid end time and the ad window have passed.
            if (GameDataManager.getInstance().CurrentTime > m_dEndTime && GameDataManager.getInstance().CurrentTime > m_dAdsEndTime)
            {
                m_bUseItem = false;
            }
        }

        public string getRemainTime()
        {
            double dRemainTime = m_dEndTime - GameDataManager.getInstance().CurrentTime;

            return getRemainTime(dRemainTime);
        }

        public string getRemainTime(double dRemainTime)
        {
            

            // Negative remaining time, meaning expired, yields an empty string.
            if (dRemainTime < 0)
                return string.Empty;

            // Splits seconds into days, hours, minutes and seconds: 90061 gives "1d 1h 1m 1s ".
            // Zero days, hours or minutes are skipped, seconds always appear, and fractions are
            // truncated.
            int nDay = (int)(dRemainTime / (60*60*24));
            dRemainTime -= nDay * (60*60*24);

            int nHour = (int)(dRemainTime / (60*60));
            dRemainTime -= nHour * (60 * 60);            


            int nMin = (int)(dRemainTime / 60);
            dRemainTime -= nMin * 60;

            int nSec = (int)(dRemainTime);

            // Reuses one builder, so each call builds a fresh string but the buffer is shared
            // across calls.
            m_pRemainTime.Remove(0, m_pRemainTime.Length);
            if (nDay != 0)
            {
                m_pRemainTime.Append(nDay.ToString()).Append("d ");
            }

            if (nHour != 0)
            {
                m_pRemainTime.Append(nHour.ToString()).Append("h ");
            }

            if (nMin != 0)
            {
                m_pRemainTime.Append(nMin.ToString()).Append("m ");
            }

            m_pRemainTime.Append(nSec.ToString()).Append("s ");


            return m_pRemainTime.ToString();
        }

        public int Index { get { return m_pShopTable.Index; } }

        public string Name { get { return m_pShopTable.Name; } }

        public string Desc { get { return m_pShopTable.Desc; } }

        public int PriceType { get { return m_pShopTable.Price_Type; }}

        public float Price { get { return m_pShopTable.Price; } }

        public double Function { get { return m_pShopTable.Function; } }

        public float Bonus { get { return m_pShopTable.Bonus; } }

        public string Inapp { get { return m_pShopTable.Inapp; } }

        /// <summary>
        /// Reading isUse first runs action, so an expired item reports false.
        /// </summary>
        public bool isUse { get { action(0); return m_bUseItem; } }
        public bool isAdsItem { get { return GameDataManager.getInstance().CurrentTime <= m_dAdsEndTime; } }
        public double AdsEndTime { get { return m_dAdsEndTime; } }

        public int BuyCount { get { return m_nBuyCount; } set { m_nBuyCount = value; } }

        public double EndTime { get { return m_dEndTime; } }
        public double RemainTime { get { return m_dEndTime - GameDataManager.getInstance().CurrentTime; } }

        public int ItemCount { get { return m_nCount; } set { m_nCount = value; } }


        public void remove()
        {
            onBuyShopData = null;
           
            m_pRemainTime = null;

            m_pShopTable = null;
        }
    }
}
