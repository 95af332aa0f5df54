/*
 * Shows the treasure just obtained and offers to buy another. setData fills the icon, name, buff
 * and description, and marks the treasure as new or levelled up. It also shows the buy button with
 * the number of boxes the current keys can pay for. onClickBuyTreasure repeats the key check and
 * purchase of PopupTreasureBuy.
 */
using com.alrivex.battlecat.data;
using System;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.ui.menu;

namespace com.alrivex.battlecat.popup
{
	public class PopupTreasureGet : Popup
	{
		public Image m_NewImage;

		public Image m_LevelUpImage;

		public Image m_IconImage;

		public Text m_TfName;

		public Text m_TfBuff;

		public Text m_TfDesc;

		public Text m_RemainCount;

		public GameObject m_Button;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_TRESUARE_GET;
		}

		public void setData(TreasureData pTreasureData)
		{
			m_IconImage.sprite = SpriteManager.instance.getTreasureIconSprite((E_TREASURE_ICON)pTreasureData.Index);
			m_TfName.text = LocalizeManager.getInstance().getText(pTreasureData.Name);
			m_TfBuff.text = LocalizeManager.getInstance().getText("TEXT_TREASURE_ENCHANT", new string[]
			{
				pTreasureData.IncreaseValue.ToString()
			});
			m_TfDesc.text = LocalizeManager.getInstance().getText(pTreasureData.Desc, new string[]
			{
				pTreasureData.Value.ToString()
			});
			// Level 1 counts as newly obtained; any other level shows the level-up image.
			if (pTreasureData.Level == 1)
			{
				m_NewImage.gameObject.SetActive(true);
				m_LevelUpImage.gameObject.SetActive(false);
			}
			else
			{
				m_NewImage.gameObject.SetActive(false);
				m_LevelUpImage.gameObject.SetActive(true);
			}
			// The button appears only with at least 30 keys. The count is keys divided by 30,
			// rounded down, so 75 keys show 2.
			if (GameDataManager.getInstance().Key < 30)
			{
				m_Button.gameObject.SetActive(false);
			}
			else
			{
				m_Button.gameObject.SetActive(true);
				m_RemainCount.text = LocalizeManager.getInstance().getText("TEXT_TREASURE_REMAIN_TREASURE", new string[]
				{
					(GameDataManager.getInstance().Key / 30).ToString()
				});
			}
		}

		public void onClickBuyTreasure()
		{
			close();
			if (GameDataManager.getInstance().Key < 30)
			{
				PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TRESUARE_SHORTAGE_KEY);
			}
			else
			{
				GameDataManager.getInstance().treasureDataManager.buyTreasureBox();
			}
		}
	}
}
