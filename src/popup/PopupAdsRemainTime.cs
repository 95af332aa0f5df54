/*
 * Shows a popup describing a free reward and the time left until it can be claimed again. setData
 * picks the reward text from nType and writes an hh:mm:ss countdown. Each call to action then
 * refreshes the same countdown label from the game timer's time left until the next day, formatted
 * elsewhere.
 */
using com.alrivex.battlecat.data;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupAdsRemainTime : Popup
	{
		public Text m_TfDesc;

		public Text m_TfRemainTime;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_ADS_REMAIN_TIME;
		}

		private void onChangeLanguage()
		{
		}

		/// <summary>
		/// nType 1 selects the free-can text and every other value selects the free-gold text. The
		/// count passed into each text is fixed here, not taken from any argument.
		/// </summary>
		public void setData(int nType, double dRemainTime)
		{
			if (nType == 1)
			{
				m_TfDesc.text = LocalizeManager.getInstance().getText("TEXT_CAN_GET_FREE_CAN", new string[]
				{
					"1"
				});
			}
			else
			{
				m_TfDesc.text = LocalizeManager.getInstance().getText("TEXT_CAN_GET_FREE_GOLD", new string[]
				{
					"30"
				});
			}
			// A negative remaining time is shown as all zeros rather than as negative fields.
			if (dRemainTime < 0.0)
			{
				m_TfRemainTime.text = LocalizeManager.getInstance().getText("TEXT_REMAIN_VALUE", new string[]
				{
					"00:00:00"
				});
			}
			else
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Hours, minutes and seconds are split off by truncating division. For example,
				// 3725.4 seconds gives 1 hour, 2 minutes and 5 seconds, printed as 01:02:05. Each
				// field is padded to two digits, but 100 or more hours print in full.
				int num = (int)(dRemainTime / 3600.0);
				dRemainTime -= (double)(num * 3600);
				int num2 = (int)(dRemainTime / 60.0);
				dRemainTime -= (double)(num2 * 60);
				int num3 = (int)dRemainTime;
				if (num != 0)
				{
					if (num < 10)
					{
						stringBuilder.Append("0").Append(num.ToString()).Append(":");
					}
					else
					{
						stringBuilder.Append(num.ToString()).Append(":");
					}
				}
				else
				{
					stringBuilder.Append("00").Append(":");
				}
				if (num2 != 0)
				{
					if (num2 < 10)
					{
						stringBuilder.Append("0").Append(num2.ToString()).Append(":");
					}
					else
					{
						stringBuilder.Append(num2.ToString()).Append(":");
					}
				}
				else
				{
					stringBuilder.Append("00").Append(":");
				}
				if (num3 != 0)
				{
					if (num3 < 10)
					{
						stringBuilder.Append("0").Append(num3.ToString());
					}
					else
					{
						stringBuilder.Append(num3.ToString());
					}
				}
				else
				{
					stringBuilder.Append("00");
				}
				m_TfRemainTime.text = LocalizeManager.getInstance().getText("TEXT_REMAIN_VALUE", new string[]
				{
					stringBuilder.ToString()
				});
			}
		}

		private void checkRemainNextDay()
		{
			// This value is formatted by GameDataManager.getRemainTime, not by the hh:mm:ss code
			// in setData.
			double remainTime = GameTimer.Instance.NextDayRemainTime;
			string remainTime2 = GameDataManager.getInstance().getRemainTime(remainTime);
			m_TfRemainTime.text = LocalizeManager.getInstance().getText("TEXT_REMAIN_VALUE", new string[]
			{
				remainTime2
			});
		}

		public override void action(float fElapsed)
		{
			base.action(fElapsed);
			checkRemainNextDay();
		}
	}
}
