/*
 * Tells the player how many more keys a treasure box needs. Each time it opens it shows 30 minus
 * the current key count; for example, 12 keys gives 18.
 */
using com.alrivex.battlecat.data;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupTreasureShortageKey : Popup
	{
		public Text m_TfKey;

		public Text m_TfDesc;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_TRESUARE_SHORTAGE_KEY;
		}

		public override void open()
		{
			base.open();
			m_TfKey.text = LocalizeManager.getInstance().getText("TEXT_TREASURE_SHORTAGE_KEY", new string[]
			{
				(30 - GameDataManager.getInstance().Key).ToString()
			});
		}
	}
}
