/*
 * Owns the list of ShopData objects, one per Shop table row in table order, and runs purchases. A
 * cash purchase is settled at once: the price is deducted, the item is bought and applied, and
 * base and shop data are saved locally and to Firebase. An in-app purchase only starts billing and
 * a loading screen; InappComplete and InappFail finish it, and both close the loading screen.
 * Lookups use two keys: getShopData matches the row's Index, while BuyIndex and the item getters
 * use list position.
 */
using System.Collections.Generic;
using UnityEngine;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.data
{
    public class ShopDataManager
    {
        private List<ShopData> m_pShopDataList;

        public ShopDataManager()
        {

        }

        public void init()
        {
            // Repeated calls keep the existing list; after remove the null list lets init rebuild
            // it.
            if (m_pShopDataList != null)
                return;

            m_pShopDataList = new List<ShopData>();

            ShopTable[] pTable = DataTableManager.getInstance().dataTable.Shop;

            ShopData pData;
            for (int i = 0; i < pTable.Length; i++)
            {
                pData = new ShopData();
                pData.setTable(pTable[i]);
                m_pShopDataList.Add(pData);
            }
        }

        /// <summary>
        /// Saved entries are matched by position: entry i restores the item whose table Index
        /// equals i, and entries without such an item are skipped.
        /// </summary>
        public void setLocalData(LocalShopData[] pShopDataList)
        {
            for (int i = 0; i < pShopDataList.Length; i++)
            {
                ShopData pShopData = getShopData(i);

                if (pShopData == null)
                    continue;

                pShopData.setLocalData(pShopDataList[i].EndTime, pShopDataList[i].BuyCount);
                // The held count is restored separately from setLocalData, which does not touch
                // it.
                pShopData.ItemCount = pShopDataList[i].Count;
            }
        }

        public ShopData getShopData(int nIndex)
        {
            for (int i = 0; i < m_pShopDataList.Count; i++)
            {
                if (m_pShopDataList[i].Index == nIndex)
                {
                    return m_pShopDataList[i];
                }
            }

            return null;
        }

        public void BuyIndex(int nIndex)
        {
            // Purchases need both an internet connection and the platform server; otherwise a
            // failure popup is shown and nothing is charged.
            if (GameTimer.Instance.isConnectInternet == false || PlatformManager.Instance.IsConeectedServer == false)
            {
                PopupShopCommon pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMMON) as PopupShopCommon;
                pPopup.setData(LocalizeManager.getInstance().getText("TEXT_GAME_FAILED_DESC"));
                return;
            }


            // Indexes by list position, so nIndex must be within the list's range.
            ShopData pData = m_pShopDataList[nIndex];


            if (pData.PriceType == (int)E_PRICE_TYPE.E_PRICE_TYPE_CASH)
            {
                if (pData.Price > GameDataManager.getInstance().Cash)
                    return;

                int nUseCoin = (int)pData.Price;

                GameDataManager.getInstance().Cash -= (int)pData.Price;

                // buyItem raises the buy and held counts before the item-specific handler runs, so
                // handlers that call useShopItem leave the held count unchanged.
                pData.buyItem();

                if (pData.Index == (int)E_ITEM_TYPE.E_COOLTIM_FULL)
                {
                    GameEffectManager.instance.getUIGoldEffect(new Vector3(267,-307,0), pData.Function);
                    buyCoolTimeItem(pData);
                }else if (pData.Index == (int)E_ITEM_TYPE.E_AUTO_FINGER)
                {
                    buyAutoFinger(pData);
                }
                else if (pData.Index == (int)E_ITEM_TYPE.E_SPECIAL_ATTACK)
                {
                    buySpeicalAttack(pData);
                }

                // The saves run after the handlers, so the stored data includes their changes.
                LocalServer.getInstance().saveBaseData();
                LocalServer.getInstance().saveShopData();

                FirebaseServer.Instance.SaveBaseData();
                FirebaseServer.Instance.SaveShopData();

                MemoryServerManager.Instance.MemorySpeedCoin(nUseCoin);

                PopupShopComplete pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMPLETE) as PopupShopComplete;
                pPopup.setData(pData);


            }
            else if (pData.PriceType == (int)E_PRICE_TYPE.E_PRICE_TYPE_IAP)
            {
                // Shows the loading screen before billing, so it covers the wait for InappComplete
                // or InappFail.
                SceneChanger.instance.startNetworkLoading();
                BillingManager.Instance.BuyProductIndex(pData.Index);
            }
        }

        /// <summary>
        /// Sends the reset-cooltime message, consumes the item, then saves skill data locally and
        /// to Firebase.
        /// </summary>
        private void buyCoolTimeItem(ShopData pData)
        {
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_RESET_COOLTIME, 0, null);
            pData.useShopItem();

            LocalServer.getInstance().saveSkillData();
            FirebaseServer.Instance.SaveSkillData();
        }

        private void buyVirtualResurrection(ShopData pData)
        {
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_VIRTUAL_RESURRECTION, 0, null);
            pData.useShopItem();
        }


        private void buyAutoFinger(ShopData pData)
        {
            pData.useShopItem();
        }

        /// <summary>
        /// Only dispatches the mortal-blow message; unlike the other handlers it does not call
        /// useShopItem, so the held count from buyItem stays raised.
        /// </summary>
        private void buySpeicalAttack(ShopData pData)
        {
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MORTAL_BLOW, 0, null);
        }

        /// <summary>
        /// The granted cash is Function raised by Bonus percent. For example, Function 1000 with
        /// Bonus 20 gives 1200. It is added to the paid cash and drives the cash effect.
        /// </summary>
        public void InappComplete(ShopData pData)
        {
            SceneChanger.instance.endNetworkLoading();

            float fIncrease = 1.0f + (pData.Bonus * 0.01f);
            int nCash = (int)(pData.Function * fIncrease);
            GameDataManager.getInstance().InappCash += nCash;

            PopupShopComplete pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMPLETE) as PopupShopComplete;
            pPopup.setData(pData);

            GameEffectManager.instance.getUICashEffectForShop(new Vector3(0, 0, 0), nCash);

            // buyItem followed by useShopItem leaves the held count as it was; for in-app items
            // useShopItem also sets the end time back to 0.
            pData.buyItem();
            pData.useShopItem();

            // Only base data is saved to Firebase here; shop data is saved locally only.
            LocalServer.getInstance().saveBaseData();
            LocalServer.getInstance().saveShopData();

            FirebaseServer.Instance.SaveBaseData();
        }

        public void InappFail()
        {
            SceneChanger.instance.endNetworkLoading();

            PopupShopCommon pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMMON) as PopupShopCommon;
            pPopup.setData(LocalizeManager.getInstance().getText("TEXT_PURCHASE_FAILED"));
        }


        public List<ShopData> ShopList { get { return m_pShopDataList; } }
        /// <summary>
        /// These getters index the list by enum value, so they rely on table rows being in enum
        /// order.
        /// </summary>
        public ShopData getAutoFingerItem { get { return m_pShopDataList[(int)E_ITEM_TYPE.E_AUTO_FINGER]; } }
        public ShopData getFreeAds { get { return m_pShopDataList[(int)E_ITEM_TYPE.E_ADS_POPUP_REMOVE]; } }
        public ShopData getSpecialAttack { get { return m_pShopDataList[(int)E_ITEM_TYPE.E_SPECIAL_ATTACK]; } }


        public void remove()
        {
            
            // Each item's remove runs before the list is cleared, dropping its callback and table
            // reference.
            if (m_pShopDataList != null)
            {
                for (int i = 0; i < m_pShopDataList.Count; i++)
                {
                    if (m_pShopDataList[i] != null)
                    {
                        m_pShopDataList[i].remove();
                    }
                }

                m_pShopDataList.Clear();
                m_pShopDataList = null;
            }
          

           
        }
    } 
}
