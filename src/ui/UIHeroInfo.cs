/*
 * Fills the hero info panel with the hero's level, tap attack, portrait and a five-row value list,
 * then keeps it current through events from the hero and mercenary data managers. init runs once,
 * guarded by m_bLoad, whether it is reached from Awake or called by another component, so the
 * handlers are subscribed only once. Each handler refreshes only what its manager affects:
 * mercenary updates touch rows 0 and 1, and hero updates touch the level, the attack and rows 1 to
 * 3. action and addDamage are passed straight to the embedded DPS display, and remove detaches the
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

using RenleZa;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui
{
	public class UIHeroInfo : MonoBehaviour
	{
        public Image m_HeroImage;
        public Text m_TfTapDps;
        public Text m_TfLevel;

        public UIHeroinfoValueList m_UIHeroinfoValueList;
        public UIHeroDps m_UIHeroDps;

        HeroDataManager m_pHeroDataManager;
        MercenaryDataManager m_pMercenaryDataManager;

        private bool m_bLoad = false;

        private void Awake()
        {            
           init();
        }

        public void init()
        {
            if (m_bLoad)
                return;

            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;

            m_TfLevel.text = m_pHeroDataManager.Level.ToString();
            m_TfTapDps.text = NumericalFormatter.Format(m_pHeroDataManager.Attack);

            // Row indices are fixed: 0 mercenary DPS, 1 total level, 2 critical chance, 3 critical
            // damage, 4 current DPS. The value list therefore needs at least five slots.
            m_UIHeroinfoValueList.setName(0, LocalizeManager.getInstance().getText("TEXT_MERCENARY_DPS"));
            m_UIHeroinfoValueList.setName(1, LocalizeManager.getInstance().getText("TEXT_TOTAL_LEVEL"));
            m_UIHeroinfoValueList.setName(2, LocalizeManager.getInstance().getText("TEXT_CRITICAL_PRO"));
            m_UIHeroinfoValueList.setName(3, LocalizeManager.getInstance().getText("TEXT_CRITICAL_DAMAGE"));
            m_UIHeroinfoValueList.setName(4, LocalizeManager.getInstance().getText("TEXT_CURRENT_DPS"));
            m_UIHeroinfoValueList.setData(0, NumericalFormatter.Format(m_pMercenaryDataManager.TotalMercenaryDps));
            // Total level sums the hero's level and the mercenaries' total level, for example 12
            // and 40 give "52".
            m_UIHeroinfoValueList.setData(1, (m_pHeroDataManager.Level + m_pMercenaryDataManager.TotalLevel).ToString());
            // Critical values are printed as they are with a percent sign, for example 5 becomes
            // "5%".
            m_UIHeroinfoValueList.setData(2, new StringBuilder().Append(m_pHeroDataManager.CriticalProbability.ToString()).Append("%").ToString() );
            m_UIHeroinfoValueList.setData(3, new StringBuilder().Append(m_pHeroDataManager.CriticalPower.ToString()).Append("%").ToString());
            // Row 4 stays empty; nothing in this class fills it later.
            m_UIHeroinfoValueList.setData(4, string.Empty);

            // The portrait is chosen by casting the selected hero's Index to the sprite enum, so
            // hero indices must line up with that enum.
            m_HeroImage.sprite = SpriteManager.instance.getHeroUnitSprite((E_HERO_UNIT_SPRITE)m_pHeroDataManager.CurrentSelectHeroData.Index);


            m_pHeroDataManager.onHeroDataUpdate += this.onHeroDataUpdate;
            m_pHeroDataManager.onChangeHeroUnit += this.onChangeHeroUnit;

            m_pMercenaryDataManager.onUpdateMercenaryManager += onUpdateMercenaryManager;

            // Set only after the subscriptions, so a repeated init returns early and no handler is
            // added twice.
            m_bLoad = true;
        }

        void onUpdateMercenaryManager()
        {
            m_UIHeroinfoValueList.setData(0, NumericalFormatter.Format(m_pMercenaryDataManager.TotalMercenaryDps));
            m_UIHeroinfoValueList.setData(1, (m_pHeroDataManager.Level + m_pMercenaryDataManager.TotalLevel).ToString());
        }

        void onHeroDataUpdate()
        {
            m_TfLevel.text = m_pHeroDataManager.Level.ToString();
            m_TfTapDps.text = NumericalFormatter.Format(m_pHeroDataManager.Attack);
            // Row 1 is refreshed from both handlers because the total level depends on both
            // managers.
            m_UIHeroinfoValueList.setData(1, (m_pHeroDataManager.Level + m_pMercenaryDataManager.TotalLevel).ToString());
            m_UIHeroinfoValueList.setData(2, new StringBuilder().Append(m_pHeroDataManager.CriticalProbability.ToString()).Append("%").ToString());
            m_UIHeroinfoValueList.setData(3, new StringBuilder().Append(m_pHeroDataManager.CriticalPower.ToString()).Append("%").ToString());
    }

        void onChangeHeroUnit(HeroData pData)
        {
            // Uses the hero passed by the event rather than reading the manager's current
            // selection.
            m_HeroImage.sprite = SpriteManager.instance.getHeroUnitSprite((E_HERO_UNIT_SPRITE)pData.Index);
        }


        public void action(float fElapsed)
        {
            m_UIHeroDps.action(fElapsed);
        }

        public void addDamage( double dDamage )
        {
            m_UIHeroDps.addDamage(dDamage);
        }

        /// <summary>
        /// Removes the event subscriptions and drops the manager references.
        /// </summary>
        public void remove()
        {
            // The null checks let remove run before init has loaded the managers. m_bLoad stays
            // true afterwards, so a later init() call returns early.
            if (m_pHeroDataManager != null)
            {
                m_pHeroDataManager.onHeroDataUpdate -= this.onHeroDataUpdate;
                m_pHeroDataManager.onChangeHeroUnit -= this.onChangeHeroUnit;
            }
            if (m_pMercenaryDataManager != null)
                m_pMercenaryDataManager.onUpdateMercenaryManager -= onUpdateMercenaryManager;

            m_pHeroDataManager = null;
            m_pMercenaryDataManager = null;
        }
	}
}//end namespace : com.alrivex.battlecat.ui
