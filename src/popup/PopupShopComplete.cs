/*
 * Shows a completion popup for a shop item, an elf or a hero. Each kind has its own setData
 * overload, and each overload fills the same icon, name and description fields. Each overload
 * chooses the sprite set and the text for its kind.
 */
using com.alrivex.battlecat.data;
using RenleZa;
using System;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupShopComplete : Popup
	{
		public Image m_IconImage;

		public Text m_TfName;

		public Text m_TfDesc;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_SHOP_COMPLETE;
		}

		public void setData(ShopData pShopData)
		{
			m_IconImage.sprite = SpriteManager.instance.getShopSprite((E_SHOP_ICON)pShopData.Index);
			m_TfName.text = LocalizeManager.getInstance().getText(pShopData.Name);
			// Only the shop item with index 0 passes a number into its description, namely
			// Function formatted by NumericalFormatter. Other items use their description text as
			// it is.
			if (pShopData.Index == 0)
			{
				m_TfDesc.text = LocalizeManager.getInstance().getText(pShopData.Desc, new string[]
				{
					NumericalFormatter.Format(pShopData.Function)
				});
			}
			else
			{
				m_TfDesc.text = LocalizeManager.getInstance().getText(pShopData.Desc);
			}
		}

		public void setData(ElfData pElfData)
		{
			m_IconImage.sprite = SpriteManager.instance.getElfSprite((E_ELF_IMAGE)pElfData.Index);
			m_TfName.text = LocalizeManager.getInstance().getText(pElfData.Name);
			// The elf overload shows the level as plain text, for example Lv.5.
			m_TfDesc.text = "Lv." + pElfData.Level.ToString();
		}

		public void setData(HeroData pHeroData)
		{
			m_IconImage.sprite = SpriteManager.instance.getBuddyHeroUnitSprite((E_BUDDY_HERO_UNIT_SPRITE)pHeroData.Index);
			m_TfName.text = LocalizeManager.getInstance().getText(pHeroData.HeroName);
			// An ability value of 0 clears the description. Otherwise AbilityType 0, 1 or 2 picks
			// the matching bonus text. Any other type leaves the description from an earlier
			// setData call unchanged.
			if (pHeroData.AbilityValue == 0)
			{
				m_TfDesc.text = string.Empty;
			}
			else if (pHeroData.AbilityType == 0)
			{
				m_TfDesc.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_0", new string[]
				{
					pHeroData.AbilityValue.ToString()
				});
			}
			else if (pHeroData.AbilityType == 1)
			{
				m_TfDesc.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_1", new string[]
				{
					pHeroData.AbilityValue.ToString()
				});
			}
			else if (pHeroData.AbilityType == 2)
			{
				m_TfDesc.text = LocalizeManager.getInstance().getText("TEXT_HERO_EVOLVE_BONUS_2", new string[]
				{
					pHeroData.AbilityValue.ToString()
				});
			}
		}
	}
}
