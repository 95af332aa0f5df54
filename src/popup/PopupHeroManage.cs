/*
 * Shows the hero management popup. Opening it fills the hero list with the category of the
 * currently selected hero, selects that category's tab, and greys out each tab whose category's
 * first hero is not open. Tab index i is read against HeroDataList[i], so the button list and the
 * category lists must be in the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
    public class PopupHeroManage : Popup {
        public TabButtonManager m_TabButtonManager;
        public PopupHeroUnitList m_HeroList;
        public Text m_TfAbility;
        public Text m_TfTip;

        HeroDataManager m_pHeroDataManager;

        void Awake()
        {
            PopupType = E_POPUP_TYPE.E_HERO_UNIT_MANAGE;
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            m_TabButtonManager.onClickSelectTapItem = onClickSelectTapItem;
        }

        public override void open()
        {
            // The manager and callback are fetched and wired again because remove clears the
            // manager reference, and a reopened popup would otherwise have none.
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            m_TabButtonManager.onClickSelectTapItem = onClickSelectTapItem;
            HeroData heroData = m_pHeroDataManager.CurrentSelectHeroData;
            // The list is filled directly and the matching tab is also highlighted; both calls
            // take the same category number.
            onClickSelectTapItem(heroData.Category);
            m_TabButtonManager.onClickSelectTap(heroData.Category);

            for(int i=0; i<m_TabButtonManager.m_ButtonList.Length; ++i)
            {
                // Each button must be a PopupHeroManageTab, because the as-cast gives null for any
                // other type.
                PopupHeroManageTab pTab = m_TabButtonManager.m_ButtonList[i] as PopupHeroManageTab;
                if(m_pHeroDataManager.HeroDataList[i][0].isOpen)
                {
                    pTab.able();
                }else{
                    pTab.disable();
                }
            }
            
            base.open();
        }       

        public void onClickSelectTapItem(int nCategory)
        {
            m_HeroList.setData(nCategory, m_pHeroDataManager.HeroDataList[nCategory]);
        }

        public override void remove()
        {            
            base.remove();
            m_pHeroDataManager = null;
            m_HeroList.remove();
        }
        
        
    }
}
