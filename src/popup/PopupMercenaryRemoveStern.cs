/*
 * Offers to end a mercenary's stun, either by watching a reward video or by paying cash. setData
 * shows the name and remaining time, computes the cost, and shows m_DisableImage while no reward
 * video is loaded; later load events from AdmobManager update that image. Both ways reach
 * onAdsViewComplete, which ends the stun, saves locally and to Firebase, closes this popup and
 * opens a message naming the mercenary.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.plugin;
using UnityEngine.UI;
 
namespace com.alrivex.battlecat.popup 
{
	public class PopupMercenaryRemoveStern : Popup 
	{
		public Text                   m_TfCash;
		public Text                   m_TfDesc;
		public Text                   m_TfRemainTime;
		
		public Image                  m_DisableImage;
		
		private MercenaryData         m_pMercenaryData;
		
		private int                   m_nCash;
		
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_MERCENARY_REMOVE_STERN;
			
			// Subscribed in Awake, so load state changes reach the popup before setData runs.
			Singleton<AdmobManager>.Instance.RewardVideoLoaded += onRewardVideoLoaded;
		}
		
		public void setData(MercenaryData pData)
		{
			m_pMercenaryData = pData;
			
			if( m_pMercenaryData == null )
				return ;
			
			m_TfDesc.text = LocalizeManager.getInstance ().getText ("TEXT_STUN_DES_1", new string[]{LocalizeManager.getInstance ().getText(m_pMercenaryData.Name)});
			m_TfRemainTime.text = GameDataManager.getInstance ().getRemainTime (m_pMercenaryData.remainSternTime);
			
			checkCash ();
			// Applies the current load state at once instead of waiting for the next event.
			onRewardVideoLoaded (Singleton<AdmobManager>.Instance.isRewardVideoLoadComplete);
		}
		
		public override void close ()
		{
			base.close ();
		}
		
		private void onRewardVideoLoaded(bool bSuccess)
		{
			if( bSuccess == false )
			{
				m_DisableImage.gameObject.SetActive(true);
				return ;
			}
			
			m_DisableImage.gameObject.SetActive(false);
		}
		
		private void checkCash()
		{
			// The cost is one plus the whole number of 60s in remainSternTime, capped at 99: 150
			// gives 3, while 6000 gives 101 and so 99.
			m_nCash = 1 + (int)(m_pMercenaryData.remainSternTime / 60d);
			if( m_nCash >= 99 )
				m_nCash = 99;
			else if( m_nCash < 1 )
				m_nCash = 1;
			
			m_TfCash.text = m_nCash.ToString();
		}
		
		public void onAdsView()
		{
			// Without a loaded video the tap does nothing; the video result is passed to
			// onAdsViewComplete.
			if (!Singleton<AdmobManager>.Instance.isRewardVideoLoadComplete)
				return;
			
			Singleton<AdmobManager>.Instance.ShowRewardBasedVideo (ADS_CALL_STATE.STONE_STATE, onAdsViewComplete);
		}
		
		public void onCashRemove()
		{
			// Too little cash or no connection stops the payment before anything is deducted; only
			// the connection case shows a failure message.
			if (GameDataManager.getInstance ().Cash < m_nCash)
				return ;

			if (!GameTimer.Instance.isConnectInternet || !Singleton<PlatformManager>.Instance.IsConeectedServer){
				PopupShopCommon pPopupShopCommon = PopupManager.instance.forcePopup (E_POPUP_TYPE.E_SHOP_COMMON) as PopupShopCommon;
				pPopupShopCommon.setData (LocalizeManager.getInstance ().getText ("TEXT_GAME_FAILED_DESC"));
				return ;
			}
			
			// The cash is deducted before the stun is lifted, so the save of the same handler as a
			// finished ad records it.
			GameDataManager.getInstance ().Cash -= m_nCash;
			
			onAdsViewComplete (true);
			
			// MemorySpeedCoin receives the paid amount after onAdsViewComplete has ended the stun
			// and closed the popup.
			Singleton<MemoryServerManager>.Instance.MemorySpeedCoin(m_nCash);
		}
		
		private void onAdsViewComplete(bool bSuccess)
		{
			// A failed video or missing data only closes the popup and leaves the stun unchanged.
			if( m_pMercenaryData == null || bSuccess == false )
			{
				this.close();
				return ;
			}
			
			m_pMercenaryData.endStern ();
			LocalServer.getInstance().saveBaseData ();
			LocalServer.getInstance().saveMercenaryData();
			
			Singleton<FirebaseServer>.Instance.SaveBaseData();
			Singleton<FirebaseServer>.Instance.SaveMerceanryData();
			
			// The localized name is taken before m_pMercenaryData is cleared, because the message
			// shown after close still needs it.
			string sName = LocalizeManager.getInstance ().getText (m_pMercenaryData.Name);
			
			m_pMercenaryData = null;
			
			this.close();
			
			PopupShopCommon pPopupShopCommon = PopupManager.instance.forcePopup (E_POPUP_TYPE.E_SHOP_COMMON) as PopupShopCommon;
			pPopupShopCommon.setData (LocalizeManager.getInstance ().getText ("TEXT_RECOVER_DES", new string[]{
				sName
			}));
		}
	}
}
