/*
 * Banner-ad popup: it registers as E_ADS_BANNER on Awake and, after the base close, tells
 * AdmobManager to close the banner.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using RenleZa;

namespace com.alrivex.battlecat.popup
{
	public class PopupAdsBanner : Popup 
	{
		public PopupAdsBanner(){}
		
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_ADS_BANNER;
		}
		
		public override void open ()
		{
			base.open ();
		}
		
		public override void close ()
		{
			base.close ();
			AdmobManager.Instance.CloseBanner();
		}
	}
}
