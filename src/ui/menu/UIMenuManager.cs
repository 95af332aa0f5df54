/*
 * Drives the bottom menu, where five pages share one container that slides up to open and down to
 * close. A tab click goes through onChangePage, which closes the current page, records the new tab
 * and starts it. startPage picks the page, highlights its button, handles tutorial hooks and sets
 * the open animation. Update advances the slide and calls action on the open page each frame.
 * Closing is deferred: onClickClosePage only starts the slide down, and the page is closed and
 * released when the container lands. A coroutine initializes the pages 0.3 seconds after Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.alrivex.battlecat.sound;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.tutorial;

namespace com.alrivex.battlecat.ui.menu
{
	public class UIMenuManager : MonoBehaviour
	{
        public UIHeroPage m_HeroPage;
        public UIMercenaryPage m_MercenaryPage;
        public UIElfPage m_ElfPage;
        public UITreasurePage m_TreasurePage;
        public UIShopPage m_ShopPage;
        public BattleSpeech m_UIBattleSpeech;
        public UISkillButtonManager m_UISkillButtonManager;

        public UIBottomButton[] m_BottomButtons;
        public GameObject m_TutorialArrow;
        public GameObject m_PageContainer;

        public TutorialManager m_TutorialManager;

        private E_MENU_TAB m_eMenuTab = E_MENU_TAB.E_CLOSE;
        /// <summary>
        /// The page that receives action calls; null while no page is open.
        /// </summary>
        private UIMenuPage m_pCurrentPage;

        /// <summary>
        /// 0 idle, 1 sliding open, 2 sliding closed; set by checkOpenPage and onClickClosePage, and
        /// reset to 0 by each animation when it lands.
        /// </summary>
        private int m_nAnimation;
        private int m_nAnimationState;

        private void Awake()
        {
            StartCoroutine(initPage());
        }

        private void Start()
        {
            // Routes the skill buttons' force tip callbacks to the battle speech component's
            // setForceTip and endForceTip.
            m_UISkillButtonManager.onSetForceTip = this.m_UIBattleSpeech.setForceTip;
            m_UISkillButtonManager.onEndForceTip = this.m_UIBattleSpeech.endForceTip;
        }
        

        IEnumerator initPage()
        {
            // Each page is initialized and then closed, so all pages start hidden.
            yield return new WaitForSeconds(0.3f);

            m_HeroPage.init();
            m_MercenaryPage.init();
            m_ElfPage.init();
            m_TreasurePage.init();
            m_ShopPage.init();

            m_HeroPage.close();
            m_MercenaryPage.close();
            m_ElfPage.close();
            m_TreasurePage.close();
            m_ShopPage.close();

            
            // Parked 20 units below the -620 rest point that closeAnimation uses; the first
            // openAnimation eases up from here.
            m_PageContainer.gameObject.transform.localPosition = new Vector3(0, -640, 0);
        }

        private void Update()
        {
            // The slide is advanced before the page's action each frame.
            UpdateAnimation();

            if (m_pCurrentPage != null)
            {
                m_pCurrentPage.action(Time.deltaTime);
            }
        }

        private void UpdateAnimation()
        {
            if (m_nAnimation == 1)
            {
                openAnimation();
            }
            else if (m_nAnimation == 2)
            {
                closeAnimation();
            }
        }

        /// <summary>
        /// Moves half the remaining distance per frame, independent of frame time. From -620 it
        /// takes 10 frames to get within 1 unit and snap to 0.
        /// </summary>
        private void openAnimation()
        {
            Vector3 v = m_PageContainer.gameObject.transform.localPosition;
            v.y += 0.5f * (0 - v.y);

            if (Mathf.Abs(0 - v.y) < 1.0f)
            {
                v.y = 0;
                m_nAnimation = 0;
            }

            m_PageContainer.gameObject.transform.localPosition = v;
        }

        /// <summary>
        /// Moves 40% of the remaining distance per frame toward -620, and from 0 the 13th frame
        /// lands within 1 unit. Only on landing is the page closed and m_pCurrentPage cleared, so
        /// the page keeps receiving action calls while it slides away.
        /// </summary>
        private void closeAnimation()
        {
            Vector3 v = m_PageContainer.gameObject.transform.localPosition;
            v.y += 0.4f * (-620 - v.y);

            if (Mathf.Abs(-620 - v.y) < 1.0f)
            {
                v.y = -620;
                m_nAnimation = 0;
                closePage(m_eMenuTab);

                m_pCurrentPage = null;
            }

            m_PageContainer.gameObject.transform.localPosition = v;
        }

        public void onClickHeroTab()
        {
            onChangePage(E_MENU_TAB.E_HERO_PAGE);
        }

        public void onClickMercenaryTab()
        {
            onChangePage(E_MENU_TAB.E_MERCENARY_PAGE);
        }

        public void onClickSkillTab()
        {
            onChangePage(E_MENU_TAB.E_SKILL_PAGE);
        }

        public void onClickTreasureTab()
        {
            onChangePage(E_MENU_TAB.E_TREASURE_PAGE);
        }

        public void onClickShopTab()
        {
            onChangePage(E_MENU_TAB.E_SHOP_PAGE);
        }

        public bool isOpenMenu
        {
            // Stays true during the close slide, because m_eMenuTab is reset to E_CLOSE only when
            // the slide lands.
            get { return m_eMenuTab != E_MENU_TAB.E_CLOSE; }
        }

       

        public void onClickClosePage()
        {
            m_nAnimation = 2;
        }

        void checkOpenPage()
        {
            m_nAnimation = 1;
        }

        public void onChangePage( E_MENU_TAB eMenuTab )
        {
            // Choosing the tab that is already open is ignored, so it does not close the menu.
            // After a completed close the tab is E_CLOSE, and any tab opens again.
            if (m_eMenuTab == eMenuTab)
            {
                return;
            }

            SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_03, 1.0f);

            // closePage resets m_eMenuTab to E_CLOSE, so the new tab must be stored after it. A
            // tab click during a close slide takes over, because startPage sets the animation back
            // to open.
            closePage(m_eMenuTab);

            m_eMenuTab = eMenuTab;

            startPage(m_eMenuTab);
        }

        /// <summary>
        /// Closes whatever page m_pCurrentPage holds and clears every highlight. It then calls
        /// setStopTip(false), the counterpart of the true passed in startPage.
        /// </summary>
        void closePage( E_MENU_TAB eMenuTab )
        {
            if (m_pCurrentPage != null)
            {
                m_pCurrentPage.close();
            }

            allDeselectedButton();
            m_eMenuTab = E_MENU_TAB.E_CLOSE;
            m_UIBattleSpeech.setStopTip(false);

        }


        void allDeselectedButton()
        {
            for (int nCount = 0; nCount < m_BottomButtons.Length; ++nCount)
            {
                m_BottomButtons[nCount].deselected();
            }
        }

        /// <summary>
        /// m_pCurrentPage.start() is called without a null check, so eMenuTab must be one of the
        /// five page tabs.
        /// </summary>
        void startPage(E_MENU_TAB eMenuTab)
        {
            allDeselectedButton();

            if (eMenuTab == E_MENU_TAB.E_HERO_PAGE)
            {
                m_pCurrentPage = m_HeroPage;
                // During the level-up tutorial the arrow is moved onto the hero list; the
                // mercenary page does the same during the mercenary-buy tutorial.
                if (m_TutorialManager.CurrentTutorial == E_TUTORIAL.E_LEVEL_UP)
                {
                    setTutorialMenu(m_HeroPage.m_HeroList.m_RectTransform);
                }
            }
            else if (eMenuTab == E_MENU_TAB.E_MERCENARY_PAGE)
            {
                m_pCurrentPage = m_MercenaryPage;
                if (m_TutorialManager.CurrentTutorial == E_TUTORIAL.E_MERCENARY_BUY)
                {
                    setTutorialMenu(m_MercenaryPage.m_MercenaryList.m_RectTransform);
                }
            }
            else if (eMenuTab == E_MENU_TAB.E_SKILL_PAGE)
            {
                m_pCurrentPage = m_ElfPage;



                // The elf tutorial starts on each visit to the skill page until it is cleared.
                if (!m_TutorialManager.isClearTutorial(E_TUTORIAL.E_ELF))
                {
                    m_TutorialManager.startTutorial(E_TUTORIAL.E_ELF);
                }
            }
            else if (eMenuTab == E_MENU_TAB.E_TREASURE_PAGE)
            {
                m_pCurrentPage = m_TreasurePage;
            }
            else if (eMenuTab == E_MENU_TAB.E_SHOP_PAGE)
            {
                m_pCurrentPage = m_ShopPage;
            }

            m_pCurrentPage.start();

            // Buttons are indexed by the enum's integer value, so m_BottomButtons must be ordered
            // to match E_MENU_TAB; activeButton and deactiveButton rely on the same order.
            m_BottomButtons[(int)eMenuTab].selected();
            m_UIBattleSpeech.setStopTip(true);

            // Starts the slide up; the page already receives action calls from the next Update.
            checkOpenPage();
        }

        public void activeButton( E_MENU_TAB eMenuTab  )
        {
            m_BottomButtons[(int)eMenuTab].ableButton();
        }

        public void deactiveButton( E_MENU_TAB eMenuTab )
        {
            m_BottomButtons[(int)eMenuTab].disableButton();
        }

        public void allActiveButton()
        {
            activeButton(E_MENU_TAB.E_HERO_PAGE);
            activeButton(E_MENU_TAB.E_MERCENARY_PAGE);
            activeButton(E_MENU_TAB.E_TREASURE_PAGE);
            activeButton(E_MENU_TAB.E_SKILL_PAGE);
            activeButton(E_MENU_TAB.E_SHOP_PAGE);
        }
        
        public void allDeactiveButton()
        {
            deactiveButton(E_MENU_TAB.E_HERO_PAGE);
            deactiveButton(E_MENU_TAB.E_MERCENARY_PAGE);
            deactiveButton(E_MENU_TAB.E_TREASURE_PAGE);
            deactiveButton(E_MENU_TAB.E_SKILL_PAGE);
            deactiveButton(E_MENU_TAB.E_SHOP_PAGE);
        }

        public void setTutorialArrowMenuButton(E_MENU_TAB eMenuTab)
        {
            m_TutorialArrow.gameObject.SetActive(true);
            // Reparents the arrow under the tab button, upright and at normal scale, 62 units
            // above the button's pivot.
            m_TutorialArrow.transform.SetParent( m_BottomButtons[(int)eMenuTab].transform );
            m_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            m_TutorialArrow.transform.localScale = new Vector2(1, 1);
            m_TutorialArrow.transform.localPosition = new Vector3(0, 62, 0);
        }

        public void setTutorialMenu( RectTransform pParent )
        {            
            m_TutorialArrow.gameObject.SetActive(true);
            m_TutorialArrow.transform.SetParent(pParent);
            // Inside a list the arrow is turned 90 degrees and mirrored on x, then placed at (146,
            // -60) from the parent's pivot.
            m_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            m_TutorialArrow.transform.localScale = new Vector2(-1, 1 );
            m_TutorialArrow.transform.localPosition = new Vector3( 146 , -60 , 0);

        }

        public void setEndTutorialArrow()
        {
            m_TutorialArrow.gameObject.SetActive(false);
        }

        public void onClickMoveShop()
        {
            // The shop shortcut works only after the mercenary-buy tutorial is cleared.
            if ( ! m_TutorialManager.isClearTutorial(E_TUTORIAL.E_MERCENARY_BUY ) )
                return;

            onChangePage( E_MENU_TAB.E_SHOP_PAGE );
        }

        /// <summary>
        /// Forwards remove to all five pages and drops the current page; the tab and animation
        /// state are left as they are.
        /// </summary>
        public void remove()
        {
            m_HeroPage.remove();
            m_MercenaryPage.remove();
            m_ElfPage.remove();
            m_TreasurePage.remove();
            m_ShopPage.remove();

            m_pCurrentPage = null;

        }
	}
}//end namespace : com.alrivex.battlecat.ui.menu
