/*
 * Hero menu page that shows gold and hero attack as localized strings, with each number wrapped in
 * a color tag. It forwards page lifecycle calls to the skill list container and the level-up slot.
 * Awake subscribes to gold, hero data and language events, fills both texts, and calls init to
 * build the skill list. remove undoes those subscriptions.
 */
using UnityEngine;
using System.Text;

using UnityEngine.UI;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui.menu
{
    public class UIHeroPage : UIMenuPage
    {
        public UIPageBackground m_PageBackground;

        public UIHeroListContainer m_HeroList;

        public Text m_TfDps;
        public Text m_TfGold;

        public UIHeroLevelUpSlot m_UIHeroLevelUpSlot;

        HeroDataManager m_pHeroDataManager;

        void Awake()
        {
            m_PageBackground.setPage("영웅");

            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            GameDataManager.getInstance().onUpdateGold += onUpdateGold;
            m_pHeroDataManager.onHeroDataUpdate += onHeroDataUpdate;
            LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;

            onUpdateGold();
            onHeroDataUpdate();

            // init runs from Awake; a later init call leaves the list as is, since setData ignores
            // repeat calls while slots exist.
            init();
        }

        void onChangeLanguage()
        {
            // Both texts come from localized templates, so a language change rebuilds them.
            onUpdateGold();
            onHeroDataUpdate();
        }

        void onUpdateGold()
        {
            StringBuilder pStringBuilder = new StringBuilder();
            // The formatted gold gets a leading space and a rich-text color tag, then is passed as
            // the only argument of TEXT_GOLD.
            pStringBuilder.Append(" <color=#eaff00ff>").Append(RenleZa.NumericalFormatter.Format(GameDataManager.getInstance().Gold)).Append("</color>");

            m_TfGold.text = LocalizeManager.getInstance().getText("TEXT_GOLD", new string[] { pStringBuilder.ToString() });
        }

        void onHeroDataUpdate()
        {
            StringBuilder pStringBuilder = new StringBuilder();
            pStringBuilder.Append(" <color=#eaff00ff>").Append(RenleZa.NumericalFormatter.Format(m_pHeroDataManager.Attack)).Append("</color>");

            m_TfDps.text = LocalizeManager.getInstance().getText("TEXT_HERO_DPS", new string[] { pStringBuilder.ToString() });
        }

        public override void init()
        {
            // Reassigned so init does not depend on Awake having run first.
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;

            m_HeroList.setData(m_pHeroDataManager.HeroSkillList);
        }

        public override void start()
        {
            gameObject.SetActive(true);

            m_HeroList.active();
        }

        public override void close()
        {
            gameObject.SetActive(false);

            // The level-up slot hides its effect and bulk buttons and stops their timer.
            m_UIHeroLevelUpSlot.close();

            m_HeroList.deactive();
        }

        public void onClickOpenHeroManagementPopup()
        {
            popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_HERO_UNIT_MANAGE);
        }

        public override void action(float fElapsed)
        {
            // Only the level-up slot needs the elapsed time, to count down its bulk button window.
            m_UIHeroLevelUpSlot.action(fElapsed);
        }

        /// <summary>
        /// Releases the skill slots, the event subscriptions made in Awake and the manager
        /// reference.
        /// </summary>
        public override void remove()
        {
            m_HeroList.remove();
            GameDataManager.getInstance().onUpdateGold -= onUpdateGold;
            GameDataManager.getInstance().heroDataManager.onHeroDataUpdate -= onHeroDataUpdate;
            LocalizeManager.getInstance().onChangeLanguage -= onChangeLanguage;
            m_pHeroDataManager = null;
        }
    }
}
