/*
 * Offline-gold popup: setData shows the price formatted with Format(), a native ad is placed below
 * the panel once the open animation ends, and close hides the ad before the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.popup
{
	public class PopupOfflineGold : Popup 
	{
		public Text 	m_TfPrice;
		
		public Native_ADS		m_NatvieAds;
		
		public PopupOfflineGold(){}
		
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_OFFLINE_GOLD;
		}
		
		public void setData(double dPrice)
		{
			m_TfPrice.text = dPrice.Format();
		}

		protected override void endOpenAnimation ()
		{
			base.endOpenAnimation ();
			m_NatvieAds.transform.SetParent(this.transform);
			m_NatvieAds.gameObject.SetActive(true);
			m_NatvieAds.transform.localPosition = new Vector3(1,1,1);
			m_NatvieAds.gameObject.transform.localPosition = new Vector3(0, -280, 0);

			m_NatvieAds.UpdateNativeAds();
		}
		public override void close ()
		{
			m_NatvieAds.gameObject.SetActive(false);
			base.close ();
		}
	}

	
}
