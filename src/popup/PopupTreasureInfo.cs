/*
 * Shows the details of one treasure. setData stores it and fills the slot without its owned
 * marker. It then sets the name, ability and next-level text according to the treasure's level
 * state. remove clears the stored treasure.
 */
using com.alrivex.battlecat.data;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.ui.menu;

namespace com.alrivex.battlecat.popup
{
	public class PopupTreasureInfo : Popup
	{
		public UITreasureSlot m_Slot;

		public Text m_TfName;

		public Text m_TfAbility;

		public Text m_TfNextLevel;

		private TreasureData m_pTreasureData;

		private StringBuilder m_pStr = new StringBuilder();

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_TRESUARE_INFO;
		}

		public void setData(TreasureData pTreasureData)
		{
			m_pTreasureData = pTreasureData;
			m_Slot.setData(pTreasureData);
			m_Slot.disableHaveImage();
			m_TfName.text = LocalizeManager.getInstance().getText(m_pTreasureData.Name);
			// isMaxLevel is checked before Level. At max level the next-level label reads MAX and
			// the ability uses Value. At a level above 0 the label shows NextValue as the next
			// buff. At level 0 the label is empty and the ability uses ValueLevel0.
			if (pTreasureData.isMaxLevel)
			{
				m_TfNextLevel.text = "<color=#eaff00ff>Lv. MAX</color>";
				m_TfAbility.text = LocalizeManager.getInstance().getText(m_pTreasureData.Desc, new string[]
				{
					m_pTreasureData.Value.ToString()
				});
			}
			else if (pTreasureData.Level > 0)
			{
				m_TfNextLevel.text = LocalizeManager.getInstance().getText("TEXT_TREASURE_NEXT_LEVEL_BUFF", new string[]
				{
					pTreasureData.NextValue.ToString()
				});
				m_TfAbility.text = LocalizeManager.getInstance().getText(m_pTreasureData.Desc, new string[]
				{
					m_pTreasureData.Value.ToString()
				});
			}
			else
			{
				m_TfNextLevel.text = string.Empty;
				m_TfAbility.text = LocalizeManager.getInstance().getText(m_pTreasureData.Desc, new string[]
				{
					m_pTreasureData.ValueLevel0.ToString()
				});
			}
		}

		public override void remove()
		{
			base.remove();
			// The stored treasure is released after the base removal.
			m_pTreasureData = null;
		}
	}
}
