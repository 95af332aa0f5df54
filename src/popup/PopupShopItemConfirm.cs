/*
 * Confirms a shop purchase. setData keeps the item and shows its icon, name and price. onClickBuy
 * closes the popup and asks the shop data manager to buy by the item's index.
 */
using com.alrivex.battlecat.data;
using System;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupShopItemConfirm : Popup
	{
		public Image m_ShopIconImage;

		public Text m_TfName;

		public Text m_TfPrice;

		private ShopData m_pShopData;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_SHOP_BUY_CONFIRM;
		}

		public void setData(ShopData pShopData)
		{
			m_pShopData = pShopData;
			m_ShopIconImage.sprite = SpriteManager.instance.getShopSprite((E_SHOP_ICON)m_pShopData.Index);
			m_TfName.text = LocalizeManager.getInstance().getText(m_pShopData.Name);
			m_TfPrice.text = m_pShopData.Price.ToString();
		}

		public override void close()
		{
			base.close();
		}

		public void onClickBuy()
		{
			// The stored item is cleared after the purchase, so further clicks do nothing until
			// setData runs again.
			if (!(m_pShopData == null))
			{
				close();
				GameDataManager.getInstance().shopDataManager.BuyIndex(m_pShopData.Index);
				m_pShopData = null;
			}
		}
	}
}
