/*
 * Payload classes handed to popups through setData; remove is a cleanup hook that PopupManager
 * calls when it drops a queued popup by type.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.popup
{
	public class PopupData
	{
		public virtual void remove(){}
	}

	public class NotiPopupData : PopupData
	{
		public string contentText = string.Empty;
	}

	public class CombineSuccessPopupData : PopupData
	{
		public MercenaryCombineData mercenaryCombineData;

		public override void remove ()
		{
			mercenaryCombineData = null;
		}
	}
}
