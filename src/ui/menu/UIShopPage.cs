using UnityEngine;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.server;

namespace com.alrivex.battlecat.ui.menu
{
	/// <summary>
	/// The shop tab: the shop list, and the free gold and free cash buttons, each of which plays a
	/// rewarded video through GameScene once one is loaded. The free views are counted in the
	/// player's base data (ShopFreeGoldCount / ShopFreeCashCount, back to 5 each new day).
	/// </summary>
	public class UIShopPage : UIMenuPage
	{
		public UIShopList m_ShopList;

		public override void init()
		{
			m_ShopList.setList(GameDataManager.getInstance().shopDataManager.ShopList);
		}

		public override void start()
		{
			m_ShopList.active();
			gameObject.SetActive(true);
		}

		public override void close()
		{
			m_ShopList.deactive();
			gameObject.SetActive(false);
		}

		public override void action(float fElapsed)
		{
			m_ShopList.action(fElapsed);
		}

		public override void remove()
		{
			m_ShopList.remove();
		}

		/// <summary>
		/// Does nothing once today's free views are used up.
		/// </summary>
		public void onClickFreeGold()
		{
			LocalPlayerBaseData pBaseData = LocalServer.getInstance().getLocalPlayerBaseData;
			if (pBaseData.ShopFreeGoldCount <= 0 || !AdmobManager.Instance.isRewardVideoLoadComplete)
			{
				return;
			}

			pBaseData.ShopFreeGoldCount--;
			LocalServer.getInstance().saveBaseData();
			MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_ADS_GOLD_FROM_SHOP, 0, null);
		}

		public void onClickFreeCash()
		{
			LocalPlayerBaseData pBaseData = LocalServer.getInstance().getLocalPlayerBaseData;
			if (pBaseData.ShopFreeCashCount <= 0 || !AdmobManager.Instance.isRewardVideoLoadComplete)
			{
				return;
			}

			pBaseData.ShopFreeCashCount--;
			LocalServer.getInstance().saveBaseData();
			MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_ADS_CASH_FROM_SHOP, 0, null);
		}
	}
}
