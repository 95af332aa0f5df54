/*
 * Tracks which hero tab is current, highlighting it and notifying onHeroTabSelect only when the
 * selection actually changes. Only the warrior tab is wired, so activeTab and deactiveTab act on
 * that value alone and do nothing for others.
 */
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ui.menu
{
	public class UIHeroTabContainer : MonoBehaviour
	{
		public UIHeroTab m_WarriorTab;

		public onHeroTabSelect onHeroTabSelect;

		private E_HERO_TAB m_eHeroTab;

		private void Awake()
		{
			m_WarriorTab.onSelect = onSelectHeroTab;
			m_WarriorTab.setHeroTab(E_HERO_TAB.E_WARRIOR);

			// The initial selection is set without raising onHeroTabSelect.
			m_eHeroTab = E_HERO_TAB.E_WARRIOR;

			activeTab(m_eHeroTab);
		}

		public void onSelectHeroTab(E_HERO_TAB eTab)
		{
			// Reselecting the current tab returns early, so listeners see changes only.
			if (m_eHeroTab == eTab)
				return;

			deactiveTab(m_eHeroTab);

			m_eHeroTab = eTab;

			activeTab(m_eHeroTab);

			if (onHeroTabSelect != null)
				onHeroTabSelect(eTab);
		}

		public void activeTab(E_HERO_TAB eTab)
		{
			if (eTab == E_HERO_TAB.E_WARRIOR)
				m_WarriorTab.select();
		}

		public void deactiveTab(E_HERO_TAB eTab)
		{
			if (eTab == E_HERO_TAB.E_WARRIOR)
				m_WarriorTab.deselect();
		}

		public void remove()
		{
		}
	}
}
