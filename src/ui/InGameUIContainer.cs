/*
 * Holds the in-game overlay UI. Each frame, action shows or hides the gold sole image and steps
 * the ads elf unit and the elf state display. Optional buttons are looked up by E_GAME_BUTTON in
 * m_pInGameButtonList. ActiveButton and DeactiveButton track the visible ones in
 * m_pActiveButtonList, so a repeated call does nothing.
 */
namespace com.alrivex.battlecat.ui
{
    using com.alrivex.battlecat.data;
    using com.alrivex.battlecat.message;
    using com.alrivex.battlecat.popup;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;

    public class InGameUIContainer : MonoBehaviour
    {
        /// <summary>
        /// Buttons currently shown; membership decides whether a show or hide call has any effect.
        /// </summary>
        private List<GameObject> m_pActiveButtonList;
        public InGameAdsElfUnit m_InGameAdsElfUnit;
        public InGameElfStateDisplay m_InGameElfStateDisplay;
        private GameObject[] m_pInGameButtonList;
        public GameObject m_OfflineGoldButton;
        public Image m_GoldSoleNotViewImage;

        private void Awake()
        {
            this.m_pActiveButtonList = new List<GameObject>();
            // One slot holding only the offline gold button, so only E_GAME_BUTTON value 0 is a
            // valid index.
            this.m_pInGameButtonList = new GameObject[1];
            this.m_pInGameButtonList[0] = this.m_OfflineGoldButton;
        }

        private void Start()
        {
        }

        public void ActiveButton(E_GAME_BUTTON eGameButton)
        {
            GameObject item = this.m_pInGameButtonList[(int) eGameButton];
            if (!this.m_pActiveButtonList.Contains(item))
            {
                this.m_pActiveButtonList.Add(item);
                item.gameObject.SetActive(true);
                this.repositionButton();
            }
        }

        public void action(float fElapsed)
        {
            // The image is shown while the gold sole buff is inactive and hidden while it is
            // active.
            if (!GameDataManager.getInstance().isGoldSoleBuff)
            {
                this.m_GoldSoleNotViewImage.gameObject.SetActive(true);
            }
            else
            {
                this.m_GoldSoleNotViewImage.gameObject.SetActive(false);
            }
            this.m_InGameAdsElfUnit.action(fElapsed);
            this.m_InGameElfStateDisplay.action(fElapsed);
        }

        public void DeactiveButton(E_GAME_BUTTON eGameButton)
        {
            GameObject item = this.m_pInGameButtonList[(int) eGameButton];
            if (this.m_pActiveButtonList.Contains(item))
            {
                this.m_pActiveButtonList.Remove(item);
                item.gameObject.SetActive(false);
                this.repositionButton();
            }
        }

        private void repositionButton()
        {
        }

        public void onClickGoldSole()
        {
            PopupManager.instance.forcePopup(E_POPUP_TYPE.E_CAT_GOLD_SOLE);
        }

        public void onClickOfflineGold()
        {
            // Sends the message with no sender or receiver; its handler does the gold grant.
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_ACQUIRE_OFFLINE_GOLD, 0f, null);
        }

        public void remove()
        {
        }

        public void setHeroSkillData(HeroSkillData pSkillData)
        {
            this.m_InGameElfStateDisplay.setHeroSkillData(pSkillData);
        }
    }
}
