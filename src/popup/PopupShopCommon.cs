/*
 * Generic message popup: setData puts the given text into its single label. PopupOption uses it
 * for its warnings.
 */
using com.alrivex.battlecat.data;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupShopCommon : Popup
	{
		public Text m_szDesc;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_SHOP_COMMON;
		}

		public void setData(string szDesc)
		{
			m_szDesc.text = szDesc;
		}
	}
}
