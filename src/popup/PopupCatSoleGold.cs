/*
 * Popup for the gold-sole buff earned through rewarded videos, capped at 10 views. open and action
 * show the views left and, while isGoldSoleBuff holds, the time remaining until EndGoldSoleTime.
 * onAdsView launches the video, and onAdsViewComplete records the view and saves. The disable
 * overlay follows AdmobManager's video-ready event, subscribed in Awake and removed in OnDestroy,
 * and a native ad is attached after the open animation.
 */
using UnityEngine;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup
{
	public class PopupCatSoleGold : Popup 
	{
		public Text 	m_TfRemainTime;
		public Text 	m_TfRemainCount;
		public Image	m_DisableImage;
		public GameObject	m_Button;

		public Native_ADS		m_NatvieAds;
		
		public PopupCatSoleGold(){}
		
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_CAT_GOLD_SOLE;
			AdmobManager.Instance.RewardVideoLoaded 	+= onRewardVideoLoaded;

		}

		void OnDestroy()
		{
			AdmobManager.Instance.RewardVideoLoaded 	-= onRewardVideoLoaded;
		}
		
		public override void open ()
		{
			base.open ();

			// Shows the views left out of 10; with GoldSoleCount 3 the arguments are "7" and "10".
			m_TfRemainCount.text = LocalizeManager.getInstance().getText("TEXT_WATCH_AD_VALUE", new string[]{(10 - GameDataManager.getInstance().GoldSoleCount).ToString(), "10"});
			if( GameDataManager.getInstance().isGoldSoleBuff == false)
			{
				m_TfRemainTime.text = string.Empty;
			}
			else
			{
				m_TfRemainTime.text = GameDataManager.getInstance().getRemainTime(GameDataManager.getInstance().EndGoldSoleTime - GameDataManager.getInstance().CurrentTime);
			}

			onRewardVideoLoaded(AdmobManager.Instance.isRewardVideoLoadComplete);
		}

		protected override void endOpenAnimation ()
		{
			base.endOpenAnimation ();
			m_NatvieAds.transform.SetParent(this.transform);
			m_NatvieAds.gameObject.SetActive(true);
			m_NatvieAds.transform.localPosition = new Vector3(1,1,1);
			m_NatvieAds.gameObject.transform.localPosition = new Vector3(0, -327, 0);

			m_NatvieAds.UpdateNativeAds();
		}

		private void onRewardVideoLoaded(bool bSuccess)
		{
			if( bSuccess == false)
			{
				m_DisableImage.gameObject.SetActive(true);
			}
			else
			{
				m_DisableImage.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Refreshes the countdown on every call so it ticks while the popup is up.
		/// </summary>
		public override void action (float fElapsed)
		{
			base.action (fElapsed);

			if( GameDataManager.getInstance().isGoldSoleBuff == false)
			{
				m_TfRemainTime.text = string.Empty;
			}
			else
			{
				m_TfRemainTime.text = GameDataManager.getInstance().getRemainTime(GameDataManager.getInstance().EndGoldSoleTime - GameDataManager.getInstance().CurrentTime);
			}
		}

		public void onAdsView()
		{
			// Both guards return silently, with no message to the player.
			if( GameDataManager.getInstance().GoldSoleCount >= 10)
			{
				return;
			}

			if( AdmobManager.Instance.isRewardVideoLoadComplete == false)
			{
				return;
			}
			AdmobManager.Instance.ShowRewardBasedVideo(ADS_CALL_STATE.BUFF_STATE, onAdsViewComplete);
		}

		public override void close ()
		{
			m_NatvieAds.gameObject.SetActive(false);
			base.close ();

		}

		void onAdsViewComplete(bool bSuccess)
		{
			if( bSuccess == false)
			{
				close();
				return;
			}

			// Only the view count and the view time are written here; this method does not set the
			// buff window.
			GameDataManager.getInstance().GoldSoleCount++;
			GameDataManager.getInstance().ViewGoldSoleTime	 = GameDataManager.getInstance().CurrentTime;
			LocalServer.getInstance().saveBaseData();

			close();
		}
		
		public override void remove ()
		{
			base.remove ();
		}
	}
}
