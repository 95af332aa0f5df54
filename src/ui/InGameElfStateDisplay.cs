/*
 * Shows a buff banner with the name and remaining time of an ad-activated hero skill or, failing
 * that, the ad-activated auto finger shop item. setHeroSkillData hides the banner and starts its
 * open animation for a skill. action, called each tick with the elapsed time, advances whichever
 * slide animation is flagged and updates the tracked source. It then refreshes the text, or starts
 * the close animation once the source is no longer ad-active. When nothing is tracked, action
 * polls the shop's auto finger item and adopts it. The animation flags are always assigned as a
 * pair, so at most one is set at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ui
{
    public class InGameElfStateDisplay : MonoBehaviour
    {
        public Sprite m_AutoFingerSprite;
        public Text m_TfState;
        public Image m_BgImage;
        public Image m_SlotImage;
        public GameObject m_BuffContainer;

        private HeroSkillData m_pHeroSkillData;
        private ShopData m_pShopData;


        /// <summary>
        /// Reused for every text update and cleared with Remove before each build, so no new
        /// builder is made per frame.
        /// </summary>
        private StringBuilder m_pSb = new StringBuilder();
        /// <summary>
        /// Localized name of the tracked skill or shop item, cached so the per-frame text update
        /// does not look it up again.
        /// </summary>
        private string m_szSkillName;

        private bool m_bOpenAnimation;
        private bool m_bEndAnimation;

        private void Awake()
        {
            m_pShopData = null;
            m_pHeroSkillData = null;
        }

        public void setHeroSkillData( HeroSkillData pHeroSkillData )
        {
            m_pHeroSkillData = pHeroSkillData;

            m_szSkillName = LocalizeManager.getInstance().getText(m_pHeroSkillData.Name);

            m_pSb.Remove(0, m_pSb.Length);
            m_TfState.text = m_pSb.Append(m_szSkillName).Append(" ").Append(m_pHeroSkillData.getRemainAdsEndSkillTime()).ToString();
            m_SlotImage.sprite = SpriteManager.instance.getSkillSprite((E_SKILL_SPRITE)m_pHeroSkillData.Index);

            // Collapses the background to zero height and parks the container at x = -720, the
            // same pose endAnimation settles on, so openAnimation grows from the hidden state.
            m_BgImage.transform.localScale = new Vector3(1, 0 ,1);
            m_BuffContainer.transform.localPosition =new Vector3( -720 , 0 , 0 );

            m_bOpenAnimation = true;
            m_bEndAnimation = false;
        }

        /// <summary>
        /// The tracked hero skill takes precedence over the shop item, and the auto finger item is
        /// polled only when neither is tracked. The skill data is advanced here through its own
        /// update, so its remaining time moves only while this is called.
        /// </summary>
        public void action( float fElapsed )
        {
            openAnimation();
            endAnimation();

            if (m_pHeroSkillData != null)
            {
                m_pHeroSkillData.update(fElapsed);

                if (!m_pHeroSkillData.isAdsActiveSKill)
                {
                    // Both references are cleared, so the next call falls through to the auto
                    // finger check while the banner slides out.
                    m_pHeroSkillData = null;
                    m_pShopData = null;

                    m_bEndAnimation = true;
                    m_bOpenAnimation = false;
                }
                else
                {
                    m_pSb.Remove(0, m_pSb.Length);
                    m_TfState.text = m_pSb.Append(m_szSkillName).Append(" : ").Append("<color=#ffff05ff>").Append(m_pHeroSkillData.getRemainAdsEndSkillTime()).Append("</color>").ToString();
                }
            }
            else if (m_pShopData != null)
            {
                
                if (m_pShopData.isAdsItem)
                {
                    m_pSb.Remove(0, m_pSb.Length);
                    // Remaining time is the item's AdsEndTime minus the current game time,
                    // formatted by getRemainTime and shown in yellow after the name.
                    m_TfState.text = m_pSb.Append(m_szSkillName).Append(" : ").Append("<color=#ffff05ff>").Append(GameDataManager.getInstance().getRemainTime(m_pShopData.AdsEndTime - GameDataManager.getInstance().CurrentTime) ).Append("</color>").ToString();
                }
                else
                {

                    m_bEndAnimation = true;
                    m_bOpenAnimation = false;

                    m_pShopData = null;
                }
               
            }
            else if (GameDataManager.getInstance().shopDataManager.getAutoFingerItem.isAdsItem)
            {
                
                // Adopting the item sets only the name and icon; the text is filled on the next
                // call through the shop branch. Scale and position are not reset here, so the open
                // animation eases from wherever the banner currently is.
                m_pShopData = GameDataManager.getInstance().shopDataManager.getAutoFingerItem;
                m_szSkillName = LocalizeManager.getInstance().getText(m_pShopData.Name);
                m_SlotImage.sprite = m_AutoFingerSprite;

                m_bOpenAnimation = true;
                m_bEndAnimation = false;
            }
        }

        /// <summary>
        /// Each call moves both values 40% of the remaining distance, independent of elapsed time.
        /// From x = -720 the steps go -432, -259.2, and so on; the 13th call gets within 1 unit
        /// (about -0.94), where both values snap to their targets and the flag clears.
        /// </summary>
        private void openAnimation()
        {
            if (!m_bOpenAnimation)
            {
                return;
            }

            Vector3 vScale = m_BgImage.transform.localScale;
            vScale.y += 0.4f * (1.0f - vScale.y);

            Vector3 vPosition = m_BuffContainer.transform.localPosition;
            vPosition.x += 0.4f * (0 - vPosition.x);


            if (Mathf.Abs( 0 - vPosition.x) < 1.0f)
            {
                vPosition.x = 0;
                vScale.y = 1.0f;
                m_bOpenAnimation = false;
            } 

            m_BgImage.transform.localScale = vScale;
            m_BuffContainer.transform.localPosition = vPosition;
        }

        /// <summary>
        /// Mirrors openAnimation toward the hidden pose of height 0 and x = -720, using the same
        /// 40% step and the same 1-unit snap.
        /// </summary>
        private void endAnimation()
        {
            if(!m_bEndAnimation)
            {
                return;
            }

            Vector3 vScale = m_BgImage.transform.localScale;
            vScale.y += 0.4f * (0.0f - vScale.y);

            Vector3 vPosition = m_BuffContainer.transform.localPosition;
            vPosition.x += 0.4f * (-720 - vPosition.x);


            if (Mathf.Abs(-720 - vPosition.x) < 1.0f)
            {
                vPosition.x = -720;
                vScale.y = 0.0f;
                m_bEndAnimation = false;
            }

            m_BgImage.transform.localScale = vScale;
            m_BuffContainer.transform.localPosition = vPosition;
        }

    }
}//end namespace : com.alrivex.battlecat.ui
