/*
 * Decides which tutorial step runs from completion flags stored in LocalServer, and locks or
 * unlocks the menu tabs through UIMenuManager to match. checkFlowTutorial walks the chain BASE,
 * LEVEL_UP, MERCENARY_BUY and starts the first unfinished step whose gold condition is met.
 * startTutorial sets a progress flag, so only one tutorial runs at a time. endTutorial clears that
 * flag, records completion and sends daily tutorial data to FirebaseServer. The popup tutorials
 * start and end within the same call.
 */
namespace com.alrivex.battlecat.tutorial
{
    using com.alrivex.battlecat.data;
    using com.alrivex.battlecat.popup;
    using com.alrivex.battlecat.server;
    using com.alrivex.battlecat.ui.menu;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class TutorialManager : MonoBehaviour
    {
        private bool m_bTutorialProgress;
        public UIMenuManager m_UIMenuManager;
        private E_TUTORIAL m_eCurrentTutorial = E_TUTORIAL.E_NONE;

        /// <summary>
        /// When MERCENARY_BUY is done every tab is unlocked; otherwise all tabs are locked first
        /// and then reopened step by step.
        /// </summary>
        public void checkFlowTutorial()
        {
            if (this.isClearTutorial(E_TUTORIAL.E_MERCENARY_BUY))
            {
                this.m_UIMenuManager.allActiveButton();
            }
            else
            {
                this.m_UIMenuManager.allDeactiveButton();
                if (!this.isClearTutorial(E_TUTORIAL.E_BASE))
                {
                    this.startTutorial(E_TUTORIAL.E_BASE);
                }
                else
                {
                    this.m_UIMenuManager.activeButton(E_MENU_TAB.E_HERO_PAGE);
                    if (!this.isClearTutorial(E_TUTORIAL.E_LEVEL_UP))
                    {
                        // With less than 5 gold but hero level already 2 or more, the step is
                        // recorded as done and the check runs again, reaching the mercenary step.
                        // For example, gold 3 and level 2 ends LEVEL_UP, while gold 3 and level 1
                        // starts nothing and leaves only the hero tab open.
                        if (GameDataManager.getInstance().Gold >= 5.0)
                        {
                            this.startTutorial(E_TUTORIAL.E_LEVEL_UP);
                        }
                        else if (GameDataManager.getInstance().heroDataManager.Level >= 2)
                        {
                            this.endTutorial(E_TUTORIAL.E_LEVEL_UP);
                            this.checkFlowTutorial();
                        }
                    }
                    else
                    {
                        this.m_UIMenuManager.activeButton(E_MENU_TAB.E_HERO_PAGE);
                        if (!this.isClearTutorial(E_TUTORIAL.E_MERCENARY_BUY))
                        {
                            // The threshold is the price of the first mercenary, so MercenaryList
                            // must not be empty.
                            if (GameDataManager.getInstance().Gold >= GameDataManager.getInstance().mercenaryDataManager.MercenaryList[0].Price)
                            {
                                this.startTutorial(E_TUTORIAL.E_MERCENARY_BUY);
                            }
                            else if (GameDataManager.getInstance().mercenaryDataManager.OpenMercenaryCount >= 1)
                            {
                                this.endTutorial(E_TUTORIAL.E_MERCENARY_BUY);
                                this.checkFlowTutorial();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Buying the first mercenary is the last step of the chain, so its end unlocks every tab.
        /// </summary>
        public void endTutorial(E_TUTORIAL eTutorial)
        {
            if (eTutorial == E_TUTORIAL.E_MERCENARY_BUY)
            {
                this.m_UIMenuManager.allActiveButton();
            }
            this.m_UIMenuManager.setEndTutorialArrow();
            this.m_eCurrentTutorial = E_TUTORIAL.E_NONE;
            LocalServer.getInstance().saveTutorial((int) eTutorial, true);
            Singleton<FirebaseServer>.Instance.SaveDailyTutorialData();
            // Clearing the flag last lets the next startTutorial run, including one started right
            // after this returns.
            this.m_bTutorialProgress = false;
        }

        public bool isClearTutorial(E_TUTORIAL eTutorial)
        {
            // Indexes the stored flag array by the enum's integer value, so the array must cover
            // every E_TUTORIAL value.
            return LocalServer.getInstance().getLocalTutorialManager.Tutorial[(int) eTutorial];
        }

        public void remove()
        {
        }

        public void startTutorial(E_TUTORIAL eTutorial)
        {
            // Ignored when the tutorial is already done or another one is in progress.
            if (!this.isClearTutorial(eTutorial) && !this.m_bTutorialProgress)
            {
                this.m_bTutorialProgress = true;
                this.m_eCurrentTutorial = eTutorial;
                switch (eTutorial)
                {
                    case E_TUTORIAL.E_BASE:
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_HERO_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_MERCENARY_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_TREASURE_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_SKILL_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_SHOP_PAGE);
                        break;

                    // Opens only the hero tab and points the arrow at it; the step stays in
                    // progress until endTutorial is called.
                    case E_TUTORIAL.E_LEVEL_UP:
                        this.m_UIMenuManager.activeButton(E_MENU_TAB.E_HERO_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_MERCENARY_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_TREASURE_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_SKILL_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_SHOP_PAGE);
                        this.m_UIMenuManager.setTutorialArrowMenuButton(E_MENU_TAB.E_HERO_PAGE);
                        break;

                    case E_TUTORIAL.E_MERCENARY_BUY:
                        this.m_UIMenuManager.activeButton(E_MENU_TAB.E_HERO_PAGE);
                        this.m_UIMenuManager.activeButton(E_MENU_TAB.E_MERCENARY_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_TREASURE_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_SKILL_PAGE);
                        this.m_UIMenuManager.deactiveButton(E_MENU_TAB.E_SHOP_PAGE);
                        this.m_UIMenuManager.setTutorialArrowMenuButton(E_MENU_TAB.E_MERCENARY_PAGE);
                        break;

                    // Popup tutorials only show their popup and are recorded as done at once, so
                    // the progress flag is clear again when this returns.
                    case E_TUTORIAL.E_TREASURE:
                        PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TUTORIAL_TREASURE);
                        this.endTutorial(eTutorial);
                        break;

                    case E_TUTORIAL.E_HERO_SKILL:
                        PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TUTORIAL_HERO_SKILL);
                        this.endTutorial(eTutorial);
                        break;

                    case E_TUTORIAL.E_HERO_MANAGER:
                        PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TUTORIAL_HERO_MANAGE);
                        this.endTutorial(eTutorial);
                        break;

                    // Opens the mercenary management popup first, then the combine tutorial popup.
                    case E_TUTORIAL.E_MERCENARY_COMBINE:
                        PopupManager.instance.forcePopup(E_POPUP_TYPE.E_MERCENARY_MANAGE);
                        PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TUTORIAL_COMBINE);
                        this.endTutorial(eTutorial);
                        break;

                    case E_TUTORIAL.E_ELF:
                        PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TUTORIAL_ELF);
                        this.endTutorial(eTutorial);
                        break;
                }
            }
        }

        /// <summary>
        /// E_NONE while no tutorial is running.
        /// </summary>
        public E_TUTORIAL CurrentTutorial =>
            this.m_eCurrentTutorial;
    }
}
