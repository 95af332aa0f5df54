/*
 * Confirms a save. onClickSave saves all data through LocalServer, then through FirebaseServer,
 * and then closes the popup.
 */
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;
using UnityEngine;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupSaveData : Popup
	{
		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_SAVE_DATA;
		}

		public void onClickSave()
		{
			LocalServer.getInstance().SaveAllData();
			Singleton<FirebaseServer>.Instance.SaveAllData();
			close();
		}
	}
}
