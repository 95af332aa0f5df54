/*
 * A confirmation popup for unlocking a hero. setData fills in the name, price, portrait and
 * ability line from a HeroData and keeps that hero. onClickOpen then closes the popup and asks the
 * hero data manager to unlock it.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.popup
{
    public class PopupHeroUnitOpen : Popup 
    {
        public Text m_TfName;
        public Text m_TfAbility;
        public Text m_TfPrice;
        public Image m_HeroImage;

        HeroData m_pHeroData;
        // Use this for initialization
        void Awake()
        {
            PopupType = E_POPUP_TYPE.E_HERO_UNIT_OPEN;
        }

        public void setData(HeroData pHeroData)
        {
            m_pHeroData = pHeroData;
            m_TfName.text  = LocalizeManager.getInstance().getText(m_pHeroData.HeroName);
            m_TfPrice.text = m_pHeroData.OpenPrice.ToString();
            // The hero's Index is cast straight to the sprite enum, so hero indices must match
            // that enum's values.
            m_HeroImage.sprite = SpriteManager.instance.getBuddyHeroUnitSprite((E_BUDDY_HERO_UNIT_SPRITE)m_pHeroData.Index);
            
            System.Text.StringBuilder pStringBuilder = new System.Text.StringBuilder();
            // AbilityType 0, 1 and 2 each pick their own bonus text; any other type leaves the
            // ability label as it was.
            if (m_pHeroData.AbilityType == 0)
            {
                m_TfAbility.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_0", m_pHeroData.AbilityValue.ToString());
            }
            else if (m_pHeroData.AbilityType == 1)
            {
                m_TfAbility.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_1", m_pHeroData.AbilityValue.ToString());
            }
            else if (m_pHeroData.AbilityType == 2)
            {
                m_TfAbility.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_2", m_pHeroData.AbilityValue.ToString());
            }
        }

        public void onClickOpen()
        {
            // The stored hero is cleared after use, so a second click before the next setData does
            // nothing.
            if (null == m_pHeroData)
            {
                return;
            }
            close();
            GameDataManager.getInstance().heroDataManager.openUnit(m_pHeroData);
            m_pHeroData = null;
        }

        public override void close()
        {
            base.close();
        }
    }
}
