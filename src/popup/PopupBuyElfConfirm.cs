/*
 * Confirms buying or upgrading an elf. setData stores the elf and fills its icon, name, price and
 * level label. onClickBuy closes the popup and calls buyElf on the stored elf.
 */
using com.alrivex.battlecat.data;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupBuyElfConfirm : Popup
	{
		public Image m_ElfIconImage;

		public Text m_TfName;

		public Text m_TfLevel;

		public Text m_TfPrice;

		private ElfData m_pElfData;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_ELF_BUY;
		}

		public void setData(ElfData pElfData)
		{
			m_pElfData = pElfData;
			m_ElfIconImage.sprite = SpriteManager.instance.getElfSprite((E_ELF_IMAGE)m_pElfData.Index);
			m_TfName.text = LocalizeManager.getInstance().getText(m_pElfData.Name);
			m_TfPrice.text = m_pElfData.Price.ToString();
			// Level 0 is shown as a plain Lv.1 with no arrow. Any other level shows the step, for
			// example level 3 reads Lv.3 -> Lv.4, with the target inside a color tag.
			if (m_pElfData.Level == 0)
			{
				m_TfLevel.text = "Lv.1";
			}
			else
			{
				m_TfLevel.text = new StringBuilder().Append("Lv.").Append(m_pElfData.Level.ToString()).Append(" -> ").Append("<color=#ffff05>").Append("Lv.").Append((m_pElfData.Level + 1).ToString())
					.Append("</color>")
					.ToString();
			}
		}

		public override void close()
		{
			base.close();
		}

		public void onClickBuy()
		{
			// Clearing the stored elf after buying makes further clicks do nothing until setData
			// is called again.
			if (!(m_pElfData == null))
			{
				close();
				m_pElfData.buyElf();
				m_pElfData = null;
			}
		}
	}
}
