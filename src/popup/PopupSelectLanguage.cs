/*
 * Lets the player pick one of four languages and marks the current one. Each click handler calls
 * changeLanguage on LocalizeManager and then recolors the four images from its LangType, as open
 * also does. The marking therefore follows the manager's state rather than the clicked button.
 */
using com.alrivex.battlecat.data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupSelectLanguage : Popup
	{
		public Image m_Korean;

		public Image m_Japan;

		public Image m_English;

		public Image m_China;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_SELECT_LANG;
		}

		public override void open()
		{
			base.open();
			selectLanguage();
		}

		public void onClickSelectKorean()
		{
			LocalizeManager.getInstance().changeLanguage(E_LOCAL_TYPE.E_KR);
			selectLanguage();
		}

		public void onClickSelectJapan()
		{
			LocalizeManager.getInstance().changeLanguage(E_LOCAL_TYPE.E_JP);
			selectLanguage();
		}

		public void onClickSelectEnglish()
		{
			LocalizeManager.getInstance().changeLanguage(E_LOCAL_TYPE.E_EN);
			selectLanguage();
		}

		public void onClickSelectChina()
		{
			LocalizeManager.getInstance().changeLanguage(E_LOCAL_TYPE.E_CH);
			selectLanguage();
		}

		private void selectLanguage()
		{
			// The first color marks the image of the current language and the second color marks
			// the other three. If LangType is none of the four types, no image is recolored and
			// the earlier colors remain.
			Color color = new Color(0.3764706f, 0.3764706f, 0.3764706f);
			Color color2 = new Color(1f, 0.18431373f, 0f);
			if (LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_KR)
			{
				m_Korean.color = color;
				m_Japan.color = color2;
				m_English.color = color2;
				m_China.color = color2;
			}
			else if (LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_JP)
			{
				m_Korean.color = color2;
				m_Japan.color = color;
				m_English.color = color2;
				m_China.color = color2;
			}
			else if (LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_EN)
			{
				m_Korean.color = color2;
				m_Japan.color = color2;
				m_English.color = color;
				m_China.color = color2;
			}
			else if (LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_CH)
			{
				m_Korean.color = color2;
				m_Japan.color = color2;
				m_English.color = color2;
				m_China.color = color;
			}
		}
	}
}
