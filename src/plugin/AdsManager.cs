/*
 * A lazily created singleton. ViewAds stores the callback and immediately reports success with
 * true. The callback is then cleared so it fires once per request.
 */
using UnityEngine;
using com.alrivex.battlecat;
using com.alrivex.battlecat.data;
using LitJson;



namespace com.alrivex.battlecat.plugin
{
	public class AdsManager
	{
		public onAdsViewComplete onCompleteAds;

		private static AdsManager m_pInstance = null;
		private AdsManager()
		{
			
		}

		public void ViewAds(onAdsViewComplete pCompleteAds)
		{
			onCompleteAds = pCompleteAds;
			completeAds();
		}

		private void completeAds()
		{
			if(onCompleteAds == null)
				return;
			
			onCompleteAds(true);
			onCompleteAds = null;
		}

		public static AdsManager getInstance()
		{
			if(m_pInstance == null)
				m_pInstance = new AdsManager();
			return m_pInstance;
		}
		
	}
}
