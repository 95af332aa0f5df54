/*
 * Reward-ad popup that offers gold, cash or an auto-click item for watching a rewarded video.
 * setData picks the reward kind and text, the disable overlay mirrors whether AdmobManager has a
 * video ready, and onAdsView starts the video. On success, onAdsViewComplete grants the reward,
 * bumps the daily mission and ad counters, saves and closes; on failure it only closes. A native
 * ad is attached after the open animation ends and is hidden on close.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.server;

namespace com.alrivex.battlecat.popup
{
	public class PopupAdsElfView : Popup
	{
		public Text		m_TfReward;
		public GameObject 	m_Button;
		public Image	m_DisableImage;

		public Image	m_GoldImage;
		public Image	m_CashImage;
		public Image 	m_AutoClickImage;

		private int m_nRewardType;
		private double m_dRewardValue;

		public Native_ADS		m_NatvieAds;

		public PopupAdsElfView(){}

		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_ADS_ELF;
			AdmobManager.Instance.RewardVideoLoaded 	+= onRewardVideoLoaded;
			
		}

		/// <summary>
		/// This is an overload beside the base setData(PopupData), not the method
		/// PopupManager.openPopup calls. Reward kind 0 is gold, 1 is cash and 2 is the auto-click
		/// item; any other value leaves all three icons hidden and the text unchanged.
		/// </summary>
		public void setData(int nReward, double dValue)
		{
			m_nRewardType = nReward;
			m_dRewardValue = dValue;

			m_GoldImage.gameObject.SetActive(false);
			m_CashImage.gameObject.SetActive(false);
			m_AutoClickImage.gameObject.SetActive(false);
			if( m_nRewardType == 0)
			{
				m_GoldImage.gameObject.SetActive(true);
				m_TfReward.text = LocalizeManager.getInstance().getText("TEXT_WATCH_REWARD_0", new string[]{dValue.Format()});
			}
			else if( m_nRewardType == 1)
			{
				m_CashImage.gameObject.SetActive(true);
				m_TfReward.text = LocalizeManager.getInstance().getText("TEXT_WATCH_REWARD_1", new string[]{dValue.ToString()});
			}
			else if(m_nRewardType == 2)
			{
				m_AutoClickImage.gameObject.SetActive(true);
				m_TfReward.text = LocalizeManager.getInstance().getText("TEXT_WATCH_REWARD_2");
			}

			// Syncs the overlay with the current load state instead of waiting for the next
			// RewardVideoLoaded event.
			onRewardVideoLoaded(AdmobManager.Instance.isRewardVideoLoadComplete);
		}

		protected override void endOpenAnimation ()
		{
			base.endOpenAnimation ();
			m_NatvieAds.transform.SetParent(this.transform);
			m_NatvieAds.gameObject.SetActive(true);
			// The second assignment wins, leaving the ad at (0, -280, 0) in this popup's local
			// space.
			m_NatvieAds.transform.localPosition = new Vector3(1,1,1);
			m_NatvieAds.gameObject.transform.localPosition = new Vector3(0, -280, 0);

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

		public void onAdsView()
		{
			if( AdmobManager.Instance.isRewardVideoLoadComplete == false)
			{
				return;
			}
			AdmobManager.Instance.ShowRewardBasedVideo(ADS_CALL_STATE.PRESENT_STATE, onAdsViewComplete);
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

			if(m_nRewardType == 0)
			{
				GameEffectManager.instance.getUIGoldEffect(new Vector3(0, 0), m_dRewardValue);
			}
			else if( m_nRewardType == 1)
			{
				// The reward is truncated to int, so a value of 12.9 adds 12 FreeCash.
				GameDataManager.getInstance().FreeCash += (int)m_dRewardValue;
				GameEffectManager.instance.getUICashEffectForShop(new Vector3(0, 0),(int)m_dRewardValue);
			}
			else if(m_nRewardType == 2)
			{
				GameDataManager.getInstance().shopDataManager.getAutoFingerItem.useAdsAutoShopItem();
			}
			
			GameDataManager.getInstance().dailyMissionDataManager.setMissionValue(E_DAILY_MISSION.E_ADS_REWARD, 1);
			LocalServer.getInstance().getLocalGameRecord.AccumulateAdFairy++;
			LocalServer.getInstance().saveGameRecord();

			PlatformManager.Instance.setAchievementAds();
			LocalServer.getInstance().saveBaseData();
			close();
		}

		public override void remove ()
		{
			base.remove ();
		}
	}
}
