/*
 * Shows one hero unit as a slot in a popup: its name, description, unlock or bonus text, price and
 * portrait, plus buy and equip controls. setData binds a HeroData, subscribes to change events on
 * it and on its PreHeroData, then runs onChangeHeroData and onChangeLanguage once so the slot
 * starts filled. After that, onChangeHeroData keeps the button and lock objects in step with the
 * hero's equip and open state. onChangeLanguage rewrites the localized texts whenever the language
 * changes. remove must be called to unsubscribe from the hero events before the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui;

namespace com.alrivex.battlecat.popup
{
    public class PopupHeroUnitSlot : MonoBehaviour
    {
        public Text m_TfName;
        public Text m_TfDesc;
        public Text m_TfAcquire;
        public Text m_TfGold;
        public GameObject m_LockImage;
        public GameObject m_CharLockImage;
        public GameObject m_BuyButton;
        public GameObject m_LockObject;
        public Image m_HeroUnitImage;
        public UICheckButton m_EquipButton;


        /// <summary>
        /// Null until setData runs; both event handlers return or rely on this being set.
        /// </summary>
        private HeroData m_pHeroData = null;

        void Awake()
        {
            // Subscribed in Awake, before any data is bound, so onChangeLanguage must tolerate a
            // null hero.
            LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;
        }

        private void onChangeLanguage()
        {
            if (this.m_pHeroData == null)
                return;

            this.m_TfName.text = LocalizeManager.getInstance().getText(this.m_pHeroData.HeroName);
            this.m_TfDesc.text = LocalizeManager.getInstance().getText(this.m_pHeroData.HeroDesc);

            // A PreOpen of -1 selects the level-based unlock text; any other value selects the
            // evolve bonus text for AbilityType 0, 1 or 2, and other ability types leave the
            // acquire text unchanged.
            if(this.m_pHeroData.PreOpen == -1)
            {
                if (!this.m_pHeroData.isOpen)
                {
                    // Integer division groups indices in threes; for example Index 7 gives 7/3 =
                    // 2, so 5 + (2 - 1) * 10 = 15.
                    int nLevel = (5 + ((this.m_pHeroData.Index / 3) - 1) * 10);
                    this.m_TfAcquire.text = LocalizeManager.getInstance().getText("TEXT_HERO_OPEN_DESC", new string[] { nLevel.ToString() });
                }
                else
                {
                    this.m_TfAcquire.text = string.Empty;
                }
            }
            else if(this.m_pHeroData.AbilityType == 0)
            {
                this.m_TfAcquire.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_0", new string[] { this.m_pHeroData.AbilityValue.ToString() });
            }
            else if (this.m_pHeroData.AbilityType == 1)
            {
                this.m_TfAcquire.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_1", new string[] { this.m_pHeroData.AbilityValue.ToString() });
            }
            else if (this.m_pHeroData.AbilityType == 2)
            {
                this.m_TfAcquire.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_2", new string[] { this.m_pHeroData.AbilityValue.ToString() });
            }
        }

        public void setData(HeroData pHeroData)
        {
            // Rebinding the same object returns early, so the event handlers are not added a
            // second time.
            if (this.m_pHeroData == pHeroData)
                return;

            this.m_pHeroData = pHeroData;

            this.m_pHeroData.onChangeHeroData += onChangeHeroData;

            if (this.m_pHeroData.PreHeroData != null)
            {
                // Also listens to the preceding hero, so this slot's lock state refreshes when
                // that hero changes.
                this.m_pHeroData.PreHeroData.onChangeHeroData += onChangeHeroData;
            }

            this.m_TfName.text = LocalizeManager.getInstance().getText(this.m_pHeroData.HeroName);
            this.m_TfDesc.text = LocalizeManager.getInstance().getText(this.m_pHeroData.HeroDesc);

            // Concatenating with an empty string turns the numeric price into text.
            this.m_TfGold.text = "" + this.m_pHeroData.OpenPrice;

            this.m_HeroUnitImage.sprite = SpriteManager.instance.getBuddyHeroUnitSprite((E_BUDDY_HERO_UNIT_SPRITE)this.m_pHeroData.Index);

            this.onChangeHeroData();

            onChangeLanguage();
        }

        
        /// <summary>
        /// First picks one of three layouts: equipped (equip button selected), open but not
        /// equipped (equip button deselected), or locked (buy button and lock images shown). The
        /// second block then overrides only m_LockObject. For example, a hero that is not open but
        /// is openAble gets the locked layout and then has its lock object hidden.
        /// </summary>
        private void onChangeHeroData()
        {
            if (m_pHeroData.isEquip)
            {
                this.m_BuyButton.gameObject.SetActive(false);
                this.m_EquipButton.gameObject.SetActive(true);
                this.m_EquipButton.select();
                this.m_CharLockImage.gameObject.SetActive(false);
                this.m_LockObject.gameObject.SetActive(false);
            }
            else if (m_pHeroData.isOpen)
            {
                this.m_BuyButton.gameObject.SetActive(false);
                this.m_EquipButton.gameObject.SetActive(true);
                this.m_EquipButton.deselect();
                this.m_CharLockImage.gameObject.SetActive(false);
                this.m_LockObject.gameObject.SetActive(false);
            }
            else
            {
                this.m_BuyButton.gameObject.SetActive(true);
                this.m_EquipButton.gameObject.SetActive(false);
                this.m_CharLockImage.gameObject.SetActive(true);
                this.m_LockObject.gameObject.SetActive(true);
            }


            // Checked first, so a hero with PreOpen -1 that is not open stays locked even when
            // openAble is true.
            if (this.m_pHeroData.PreOpen == -1 && !this.m_pHeroData.isOpen)
            {
                setButtonDisable();
            }
            else if (!this.m_pHeroData.isOpen && !this.m_pHeroData.openAble)
            {
                setButtonDisable();
            }
            else if (this.m_pHeroData.openAble)
            {
                setButtonAble();
            }
        }

        private void setButtonAble()
        {
            this.m_LockObject.gameObject.SetActive(false);
        }

        private void setButtonDisable()
        {
            this.m_LockObject.gameObject.SetActive(true);
        }

        public void onClickBuy()
        {
            // When offline, the offline popup replaces the purchase flow and nothing else happens.
            if (!GameTimer.Instance.isConnectInternet)
            {
                PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_OFFLINE);

                return;
            }

            var pPopupHeroUnitOpen = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_HERO_UNIT_OPEN) as PopupHeroUnitOpen;

            pPopupHeroUnitOpen.setData(this.m_pHeroData);
        }

        public void onClickEquip()
        {
            // Equipping an already equipped hero does nothing and leaves the popup open.
            if (m_pHeroData.isEquip)
                return;

            GameDataManager.getInstance().heroDataManager.equipUnit(m_pHeroData);

            // Closes the topmost popup once the equip request has been passed to the hero data
            // manager.
            PopupManager.instance.removeCurrentPopup();
        }

        /// <summary>
        /// Unsubscribes from both hero events before destroying, so later hero changes no longer
        /// reach this slot.
        /// </summary>
        public new void remove()
        {
            if (this.m_pHeroData != null)
            {
                this.m_pHeroData.onChangeHeroData -= onChangeHeroData;

                if (this.m_pHeroData.PreHeroData != null)
                {
                    this.m_pHeroData.PreHeroData.onChangeHeroData -= onChangeHeroData;
                }
            }

            this.m_pHeroData = null;
            Destroy(this.gameObject);
        }
    }
}
