/*
 * Represents one selectable hero tab. setHeroTab stores the tab value and sets its label, a click
 * forwards that value through the onSelect delegate, and select and deselect only toggle the
 * highlight object.
 */
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ui.menu
{
	public class UIHeroTab : MonoBehaviour
	{
		public Text m_HeroName;
		public onHeroTabSelect onSelect;
		public GameObject m_SelectImage;


		private bool m_bSelect;
		private E_HERO_TAB m_eHeroTab;

		private void Awake()
		{
		}

		public void setHeroTab(E_HERO_TAB eTab)
		{
			m_eHeroTab = eTab;

			// Tab values other than these three leave the label text unchanged.
			if (m_eHeroTab == E_HERO_TAB.E_WARRIOR)
				m_HeroName.text = "전사";
			else if (m_eHeroTab == E_HERO_TAB.E_PRIEST)
				m_HeroName.text = "사제";
			else if (m_eHeroTab == E_HERO_TAB.E_ARCHER)
				m_HeroName.text = "궁수";
		}

		public void onClickTab()
		{
			// Clicks are ignored until a container assigns onSelect.
			if (onSelect == null)
				return;

			onSelect(m_eHeroTab);
		}

		public void select()
		{
			m_SelectImage.gameObject.SetActive(true);
		}

		public void deselect()
		{
			m_SelectImage.gameObject.SetActive(false);
		}

		public void remove()
		{
		}
	}
}
