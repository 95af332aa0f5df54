/*
 * Drives one shop entry's row: setData binds a ShopData, picks the cash or gem icon and price text
 * by PriceType, sets the item sprite, and then refreshes the localized texts and the affordability
 * state. Language changes and cash changes reach the slot through the handlers hooked in Awake.
 * While the item is in use, action rewrites the description with its remaining time. A click
 * either blocks the purchase when offline, opens a confirmation popup for PriceType 1 items, or
 * buys other items directly through the shop data manager.
 */
using RenleZa;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using UnityEngine.Purchasing;
using com.alrivex.battlecat;
using UnityEngine.EventSystems;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.popup;
using LitJson;
using System.Collections.Generic;

namespace com.alrivex.battlecat.ui.menu {
    public class UIShopSlot : MonoBehaviour  {
        public Image m_CashImage;
        public Image m_GemImage;
        public Image m_ShopImage;
        public Image m_DisableImage;

        public Text m_TfName;
        public Text m_TfDesc;
        public Text m_TfPrice;
        public Text m_TfPriceState;

        public Sprite m_CashSprite;

        public Image m_ItemBuyButton;
        private ShopData m_pShopData;
        private StringBuilder m_pStr = new StringBuilder();

        void Awake() {
            // The handlers are hooked before any data is bound, which is why both of them return
            // early while m_pShopData is null.
            LocalizeManager.getInstance().onChangeLanguage += new onChangeLanguage(onChangeLanguage);
            GameDataManager.getInstance().onUpdateCash += new onUpdateCash(onUpdateCash);
        }

        void onChangeLanguage() {
            if(m_pShopData == null) return;

            m_TfName.text = LocalizeManager.getInstance().getText(m_pShopData.Name);
            // Only the entry with Index 0 passes an argument to the text, the Function value after
            // NumericalFormatter.Format; every other entry uses its plain localized description.
            if(m_pShopData.Index == 0) {
                m_TfDesc.text = LocalizeManager.getInstance().getText(
                                m_pShopData.Desc, 
                                new string[]{NumericalFormatter.Format(m_pShopData.Function)});
            } else {
                m_TfDesc.text = LocalizeManager.getInstance().getText(
                                m_pShopData.Desc);
            }
        }

        void onUpdateCash() {
            if(m_pShopData == null) return;

            // Only PriceType 1 entries are tinted or blocked by the cash balance; other price
            // types keep whatever state they last had.
            if(m_pShopData.PriceType != 1) return;

            // Affordable means Price is at most Cash, so a price of 100 with 100 cash shows white
            // text and hides the overlay. Only r, g and b are changed, so the label keeps its
            // alpha.
            if(m_pShopData.Price > GameDataManager.getInstance().Cash) {
                Color c = m_TfPriceState.color;
                c.r = 254.0f/255.0f;
                c.g = 84.0f/255.0f;
                c.b = 0.0f;
                m_TfPriceState.color = c;

                m_DisableImage.gameObject.SetActive(true);
            } else {
                Color c = m_TfPriceState.color;
                c.r = 255.0f/255.0f;
                c.g = 255.0f/255.0f;
                c.b = 255.0f/255.0f;
                m_TfPriceState.color = c;

                m_DisableImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Refreshes the data, then the texts and the price label. It does not rerun the
        /// affordability check in onUpdateCash.
        /// </summary>
        public void updateData() {
            m_pShopData.updateData();
            onChangeLanguage();
            updateCash();
        }

        public void setData(ShopData pShopData) {
            m_pShopData = pShopData;
            m_pShopData.updateData();

            // PriceType 2 is treated as a real-money item: it shows the cash icon and swaps the
            // buy button to m_CashSprite.
            if(m_pShopData.PriceType == 2) {
                m_CashImage.gameObject.SetActive(true);
                m_GemImage.gameObject.SetActive(false);
                m_ItemBuyButton.sprite = m_CashSprite;
            } else {
                m_CashImage.gameObject.SetActive(false);
                m_GemImage.gameObject.SetActive(true);
            }

            // For PriceType 2 the store's formatted price is used once billing is initialized;
            // before that it falls back to "$" followed by the raw Price.
            if(pShopData.PriceType == 2) {
                if(!BillingManager.Instance.IsInitialized()) {
                    m_TfPrice.text = "$" + pShopData.Price.ToString();
                } else {
                    m_TfPrice.text = BillingManager.Instance.getInappPrice(pShopData.Index);
                }
            } else {
                m_TfPrice.text = pShopData.Price.ToString();
            }

            // The shop Index doubles as the E_SHOP_ICON value that selects the sprite.
            m_ShopImage.sprite = SpriteManager.instance.getShopSprite((E_SHOP_ICON)m_pShopData.Index);

            onChangeLanguage();
            onUpdateCash();
        }

        /// <summary>
        /// Repeats the price-label logic from setData so updateData can refresh the price without
        /// rebinding the icons.
        /// </summary>
        private void updateCash() {
            if(m_pShopData.PriceType == 2) {
                if(!BillingManager.Instance.IsInitialized()) {
                    m_TfPrice.text = "$" + m_pShopData.Price.ToString();
                } else {
                    m_TfPrice.text = BillingManager.Instance.getInappPrice(m_pShopData.Index);
                }
            } else {
                m_TfPrice.text = m_pShopData.Price.ToString();
            }
        }

        public void onClickShopItem() {

            // 오프라인 이면 상점 버튼 막아준다.
            if(GameTimer.Instance.isConnectInternet == false) {
                PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_OFFLINE);
                return;
            }

            // PriceType 1 purchases go through a confirmation popup that receives this ShopData.
            // Other types call BuyIndex immediately with the item's Index.
            if(m_pShopData.PriceType == 1) {
                PopupShopItemConfirm pPupup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_BUY_CONFIRM) as PopupShopItemConfirm;
                pPupup.setData(m_pShopData);
       } else {
                GameDataManager.getInstance().shopDataManager.BuyIndex(m_pShopData.Index);
            }
        }
    
        public void action(float fElapsed) {
            if(!m_pShopData.isUse) return;
            
            // The builder is cleared and reused on every call, so that each frame does not
            // allocate a new one.
            m_pStr.Remove(0, m_pStr.Length);
            m_TfDesc.text = m_pStr
                    .Append(LocalizeManager.getInstance().getText(m_pShopData.Desc))
                    .Append(" ")
                    .Append(m_pShopData.getRemainTime()).ToString();
        }

        /// <summary>
        /// Once m_pShopData is null, onChangeLanguage and onUpdateCash return early. The builder is
        /// dropped before the GameObject is destroyed.
        /// </summary>
        public void remove() {
            m_pShopData = null;
            m_pStr = null;

            Destroy(gameObject);
        }
    }
}
