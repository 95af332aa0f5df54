/*
 * Displays one ElfData entry and keeps it current through events. Language changes reapply the
 * name, description and buy or level-up label. Cash changes recolor the buy texts and toggle the
 * lock image. The elf's own onBuyElfData refreshes price, level and background tint. setData has
 * to run before these events act, because onChangeLanguage reads m_pElfData without a null check.
 * remove detaches the handlers it attached, then destroys the object.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using UnityEngine.UI;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.popup;

namespace com.alrivex.battlecat.ui.menu
{
    public class UIElfSlot : MonoBehaviour
    {
        public Text m_TfName;
        public Text m_TfDesc;
        public Text m_TfPrice;
        public Text m_TfLevel;
        public Text m_TfBuy;
        public Text m_TfLevelUp;
        public Image m_BgImage;
        public Image m_LockButton;
        public Image m_ElfImage;
        public GameObject m_MaxLevel;

        ElfData m_pElfData;

        void Awake()
        {
            LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;
            GameDataManager.getInstance().onUpdateCash += onChangeCash;
        }

        void onChangeLanguage()
        {
            m_TfName.text = LocalizeManager.getInstance().getText(m_pElfData.Name);
            m_pElfData.setValue();             //setValue에 불려지는 LocalizeManager text가 먼저 setting 되지 않도록.
            m_TfDesc.text = m_pElfData.Desc;
            setStateText();
        }

        void onChangeCash()
        {
            if(m_pElfData == null)
                return;

            // Price above Cash tints both labels with a non-white color; equal amounts count as
            // affordable, so Price 100 with Cash 100 gives white.
            if(m_pElfData.Price > GameDataManager.getInstance().Cash)
            {
                var vColor = m_TfBuy.color;

                vColor.r = 254/255.0f;
                vColor.g = 84/255.0f;
                vColor.b = 0;

                m_TfBuy.color = vColor;
                m_TfLevelUp.color = vColor;
            }
            else
            {
                var vColor = m_TfBuy.color;

                vColor.r = 1;
                vColor.g = 1;
                vColor.b = 1;

                m_TfBuy.color = vColor;
                m_TfLevelUp.color = vColor;
            }
        }

        public void setData(ElfData pElfData)
        {
            m_pElfData = pElfData;

            // onChangeLanguage runs here and again at the end of onBuyElfData, so the texts are
            // set twice during setup.
            onChangeLanguage();

            onBuyElfData(m_pElfData);
            // Index is cast straight to E_ELF_IMAGE, so elf indices must line up with that enum's
            // values.
            m_ElfImage.sprite = SpriteManager.instance.getElfSprite((E_ELF_IMAGE)m_pElfData.Index);

            // Subscribed here rather than in Awake because the handler reads m_pElfData.Price.
            GameDataManager.getInstance().onUpdateCash += onHeroDataUpdate;
            m_pElfData.onBuyElfData += onBuyElfData;

            // Applies the cash coloring at once; the lock image is only set when onUpdateCash
            // later fires.
            onChangeCash();
        }

        void setStateText()
        {
            if(m_pElfData == null)
                return;

            // Level 0 means the elf is not bought yet, so the buy label shows instead of the
            // level-up label.
            if(m_pElfData.Level == 0)
            {
                m_TfBuy.gameObject.SetActive(true);
                m_TfLevelUp.gameObject.SetActive(false);
            }
            else
            {
                m_TfBuy.gameObject.SetActive(false);
                m_TfLevelUp.gameObject.SetActive(true);
            }
        }

        void onBuyElfData(ElfData pElfData)
        {
            m_TfPrice.text = pElfData.Price.ToString();

            // There are three states: unbought (grey background, empty level text), max level (MAX
            // marker, background unchanged), and owned below max (level number, full-color
            // background).
            if(pElfData.Level == 0)
            {
                m_TfLevel.text = string.Empty;

                var vColor = m_BgImage.color;

                vColor.r = 0.5f;
                vColor.g = 0.5f;
                vColor.b = 0.5f;

                m_BgImage.color = vColor;
            }
            else if(m_pElfData.isMaxLevel)
            {
                m_MaxLevel.gameObject.SetActive(true);
                m_TfLevel.text = "Lv.MAX";
            }
            else
            {
                m_TfLevel.text = "Lv."+ pElfData.Level.ToString();
                var vColor = m_BgImage.color;

                vColor.r = 1;
                vColor.g = 1;
                vColor.b = 1;

                m_BgImage.color = vColor;
            }

            // Reruns onChangeLanguage so the description and the buy or level-up label follow the
            // new level.
            onChangeLanguage();
        }

        void onHeroDataUpdate()
        {
            // The lock shows only when Cash is strictly below Price.
            if(GameDataManager.getInstance().Cash < m_pElfData.Price)
            {
                m_LockButton.gameObject.SetActive(true);
            }
            else
            {
                m_LockButton.gameObject.SetActive(false);
            }
        }

        public void onClickBuyElf()
        {
            if(m_pElfData == null)
                return;

            // A max-level elf cannot be bought further, so the click does nothing.
            if(m_pElfData.isMaxLevel)
                return;

            // Both connection checks must pass; otherwise the offline shop popup opens instead of
            // the confirm popup.
            if(GameTimer.Instance.isConnectInternet && Singleton<PlatformManager>.Instance.IsConeectedServer)
            {
                var pPopup = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_ELF_BUY) as PopupBuyElfConfirm;
                pPopup.setData(m_pElfData);
            }
            else
            {
                PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_OFFLINE);
            }
        }

        /// <summary>
        /// Unsubscribes the language, cash and data callbacks and clears the data before the slot
        /// is destroyed.
        /// </summary>
        public void remove()
        {
            LocalizeManager.getInstance().onChangeLanguage -= onChangeLanguage;
            GameDataManager.getInstance().onUpdateCash -= onChangeCash;
            GameDataManager.getInstance().onUpdateCash -= onHeroDataUpdate;
            // m_pElfData can be null here if setData never ran.
            if(m_pElfData != null)
                m_pElfData.onBuyElfData -= onBuyElfData;

            m_pElfData = null;

            Destroy(gameObject);
        }
    }
}
