/*
 * Confirms buying a treasure box. The popup closes first. With fewer than 30 keys the key-shortage
 * popup opens; otherwise the treasure data manager buys a box.
 */
using com.alrivex.battlecat.data;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.ui.menu;

namespace com.alrivex.battlecat.popup
{
	public class PopupTreasureBuy : Popup
	{
		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_TRESUARE_BUY;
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
