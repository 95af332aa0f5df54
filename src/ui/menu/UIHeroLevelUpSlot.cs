/*
 * Shows the selected hero's level, attack, upgrade cost and next-level gain from HeroDataManager,
 * and runs level-ups. Awake subscribes to hero data, gold, bulk-upgrade offers, language and
 * hero-unit events, then fills the texts. When the manager reports offers through
 * onOnceUpgradeData, up to three buttons (10, 100, max) appear and a one-second timer starts.
 * action, driven by the page's action, counts that timer down and then hides the buttons. close
 * hides the effect and buttons and stops the timer.
 */
using UnityEngine;

using UnityEngine.UI;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui.menu
{
    public class UIHeroLevelUpSlot : MonoBehaviour
    {
        public Text m_TfCost;
        public Text m_TfAttackIncrease;
        public Text m_TfLevel;
        public Text m_TfName;
        public Text m_TfAttack;
        public Image m_Disable;
        public Image m_CharImage;

        public GameObject m_OnceLevelUp10Button;
        public GameObject m_OnceLevelUp100Button;
        public GameObject m_OnceLevelUpMaxButton;
        public Text m_OnceLevelUpPrice10;
        public Text m_OnceLevelUpPrice100;
        public Text m_OnceLevelUpPriceMax;

        public Animator m_LevelUpEffect;

        /// <summary>
        /// Seconds left before the bulk buttons hide; set to 1 whenever an offer arrives.
        /// </summary>
        float m_fOnceTimer;

        /// <summary>
        /// True while bulk buttons are open; action returns at once when it is false.
        /// </summary>
        bool m_bOpenOnceButton;

        HeroDataManager m_pHeroDataManager;

        void Awake()
        {
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;

            m_pHeroDataManager.onHeroDataUpdate += onChangeHeroData;
            GameDataManager.getInstance().onUpdateGold += onUpdateHeroGold;
            m_pHeroDataManager.onOnceUpgradeData += onOnceUpgradeData;
            LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;
            m_pHeroDataManager.onChangeHeroUnit += onChangeHeroUnit;

            // Called directly so the name and portrait match the current selection before any
            // change event.
            onChangeHeroUnit(m_pHeroDataManager.CurrentSelectHeroData);

            // The effect's animation event hides the effect object once it finishes.
            m_LevelUpEffect.GetComponent<game.AnimationSingleEvent>().onNextStepEvent += onFinishEvent;

            setTextData();
        }

        void onFinishEvent()
        {
            m_LevelUpEffect.gameObject.SetActive(false);
        }

        void onChangeHeroUnit(HeroData pData)
        {
            // Reads CurrentSelectHeroData rather than the pData argument.
            m_TfName.text = LocalizeManager.getInstance().getText(m_pHeroDataManager.CurrentSelectHeroData.HeroName);

            // The hero index is cast directly to the sprite enum.
            m_CharImage.sprite = SpriteManager.instance.getBuddyHeroUnitSprite((E_BUDDY_HERO_UNIT_SPRITE)m_pHeroDataManager.CurrentSelectHeroData.Index);
        }

        public void setUpgradeData()
        {
        }

        void onChangeLanguage()
        {
            m_TfName.text = LocalizeManager.getInstance().getText(m_pHeroDataManager.CurrentSelectHeroData.HeroName);
        }

        public void setTextData()
        {
            // The Disable overlay shows only when Gold is strictly below UpgradeCost; Gold equal
            // to the cost keeps it hidden.
            if(GameDataManager.getInstance().Gold < m_pHeroDataManager.UpgradeCost)
            {
                m_Disable.gameObject.SetActive(true);
            }
            else
            {
                m_Disable.gameObject.SetActive(false);
            }

            m_TfName.text = LocalizeManager.getInstance().getText(m_pHeroDataManager.CurrentSelectHeroData.HeroName);
            m_TfLevel.text = "Lv." + m_pHeroDataManager.Level.ToString();

            m_TfAttack.text = RenleZa.NumericalFormatter.Format(m_pHeroDataManager.LevelAttact);

            m_TfCost.text = RenleZa.NumericalFormatter.Format(m_pHeroDataManager.UpgradeCost);

            m_TfAttackIncrease.text = "+" + RenleZa.NumericalFormatter.Format(m_pHeroDataManager.NextLevelAttackValue) + " DMG";
        }

        public void close()
        {
            m_LevelUpEffect.gameObject.SetActive(false);

            m_bOpenOnceButton = false;

            m_OnceLevelUp10Button.SetActive(false);
            m_OnceLevelUp100Button.SetActive(false);
            m_OnceLevelUpMaxButton.SetActive(false);
        }

        public void onClickUpgrade()
        {
            // Uses the same gold test as the Disable overlay, so a click while the overlay shows
            // does nothing.
            if(GameDataManager.getInstance().Gold < m_pHeroDataManager.UpgradeCost)
                return;

            m_pHeroDataManager.levelUp();

            // The effect is reenabled and restarted from normalized time 0, so repeated clicks
            // replay it from the start.
            m_LevelUpEffect.gameObject.SetActive(true);
            m_LevelUpEffect.Play("LevelUpEffect", -1, 0);
        }

        public void onClickUpgrade10()
        {
            m_pHeroDataManager.onceLevelUp10();

            m_LevelUpEffect.gameObject.SetActive(true);
            m_LevelUpEffect.Play("LevelUpEffect", -1, 0);
        }

        public void onClickUpgrade100()
        {
            m_pHeroDataManager.onceLevelUp100();

            m_LevelUpEffect.gameObject.SetActive(true);
            m_LevelUpEffect.Play("LevelUpEffect", -1, 0);
        }

        public void onClickUpgradeMax()
        {
            m_pHeroDataManager.onceLevelUpMax();

            m_LevelUpEffect.gameObject.SetActive(true);
            m_LevelUpEffect.Play("LevelUpEffect", -1, 0);
        }

        void onOnceUpgradeData(int nLevel10, double dPrice10,
                              int nLevel100, double dPrice100,
                              int nLevelMax, double dPriceMax)
        {
            // nTemp records the last lower button shown (0 none, 1 the 10 button, 2 the 100
            // button) and is used to place the max button.
            int nTemp = 0;

            if(nLevel10 != 0)
            {
                m_OnceLevelUpPrice10.text = RenleZa.NumericalFormatter.Format(dPrice10);

                nTemp = 1;
                m_OnceLevelUp10Button.SetActive(true);
                m_bOpenOnceButton = true;
            }
            else
            {
                m_OnceLevelUp10Button.SetActive(false);
            }

            // When 100 is offered, nTemp becomes 2 whether or not 10 was offered.
            if(nLevel100 != 0)
            {
                m_OnceLevelUpPrice100.text = RenleZa.NumericalFormatter.Format(dPrice100);

                nTemp = 2;
                m_OnceLevelUp100Button.SetActive(true);
                m_bOpenOnceButton = true;
            }
            else
            {
                m_OnceLevelUp100Button.SetActive(false);
            }

            if(nLevelMax != 0)
            {
                m_OnceLevelUpPriceMax.text = RenleZa.NumericalFormatter.Format(dPriceMax);

                var vPosition = m_OnceLevelUpMaxButton.transform.localPosition;

                // The max button's x is 127 when it is alone, -1 after the 10 button, and -129
                // after the 100 button; offering 10 and max gives x = -1.
                if(nTemp == 0)
                {
                    vPosition.x = 127;
                }
                else if(nTemp == 1)
                {
                    vPosition.x = -1;
                }
                else if(nTemp == 2)
                {
                    vPosition.x = -129;
                }

                m_OnceLevelUpMaxButton.SetActive(true);
                m_OnceLevelUpMaxButton.transform.localPosition = vPosition;
                m_bOpenOnceButton = true;
            }
            else
            {
                m_OnceLevelUpMaxButton.SetActive(false);
            }

            // An empty offer hides all three buttons; this method only ever sets m_bOpenOnceButton
            // and never clears it.
            if(m_bOpenOnceButton)
            {
                // Any offer restarts the one-second window.
                m_fOnceTimer = 1;
            }
            else
            {
                m_OnceLevelUp10Button.SetActive(false);
                m_OnceLevelUp100Button.SetActive(false);
                m_OnceLevelUpMaxButton.SetActive(false);
            }
        }

        public void action(float fElapsed)
        {
            if(!m_bOpenOnceButton)
                return;

            m_fOnceTimer -= fElapsed;

            // Example: with fElapsed 0.4 per call, the timer goes 1 → 0.6 → 0.2 → -0.2, and the
            // buttons hide on the third call.
            if(m_fOnceTimer < 0)
            {
                m_bOpenOnceButton = false;

                m_OnceLevelUp10Button.SetActive(false);
                m_OnceLevelUp100Button.SetActive(false);
                m_OnceLevelUpMaxButton.SetActive(false);
            }
        }

        /// <summary>
        /// Gold changes only toggle the overlay; the other texts refresh through onChangeHeroData.
        /// </summary>
        public void onUpdateHeroGold()
        {
            if(GameDataManager.getInstance().Gold < m_pHeroDataManager.UpgradeCost)
            {
                m_Disable.gameObject.SetActive(true);
            }
            else
            {
                m_Disable.gameObject.SetActive(false);
            }
        }

        public void onChangeHeroData()
        {
            setTextData();
        }

        public void onChangeLocalizing()
        {
            // Switches the cost text to Unity's built-in Arial font.
            m_TfCost.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        }
    }
}
