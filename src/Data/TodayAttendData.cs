/*
 * Tracks a repeating cycle of daily attendance rewards. A day index selects the free-cash amount
 * from a 15-entry list. A flag blocks a second claim on the same day, and checkNewDay moves the
 * index forward on a new day only if the previous day was claimed.
 */
namespace com.alrivex.battlecat.data
{
	using UnityEngine;
	using com.alrivex.battlecat.server;
	
	public class TodayAttendData
	{
		private int m_nRewardDay;
		private bool m_bTodayReward;
		private double m_dLastRewardTime;

		private int[] m_pRewardList = new int[]{5, 5, 5, 5, 10, 10, 10, 10, 10, 15, 15, 15, 15, 15, 25};

		public TodayAttendData()
		{

		}

		public double LastRewardTime
		{
			get { return m_dLastRewardTime; }
			set { m_dLastRewardTime = value; }
		}

		public int RewardDay
		{
			get { return m_nRewardDay; }
			set { m_nRewardDay = value; }
		}
		
		/// <summary>
		/// Grants the current day's amount once and stamps the claim time that checkNewDay compares
		/// against. It then saves locally and to Firebase.
		/// </summary>
		public void getReward()
		{ 						// 캐쉬 아이템.
			if(m_bTodayReward) return;
			
			m_bTodayReward = true;
			GameDataManager.getInstance().FreeCash += m_pRewardList[m_nRewardDay];
			LastRewardTime = GameTimer.Instance.CurrentTime;
			LocalServer.getInstance().saveBaseData();
			LocalServer.getInstance().saveTodayAttend();
			Singleton<FirebaseServer>.Instance.SaveBaseData();
			Singleton<FirebaseServer>.Instance.SaveTodayAttendData();
		}

		public bool isTodayReward
		{
			get { return m_bTodayReward; }
			set { m_bTodayReward=value; }
		}
		
		/// <summary>
		/// A zero LastRewardTime resets to day 0 first. Example: a claim on index 14 followed by a
		/// new day gives 15, which wraps to 0, while an unclaimed day keeps the same index.
		/// </summary>
		public void checkNewDay()
		{
			if(LastRewardTime == 0) {					// 처음 들어오는 날
				m_nRewardDay = 0;
				m_bTodayReward = false;
			}

			if(!GameTimer.Instance.checkNewDayToTime(LastRewardTime))
				return;																							// 같은 날.
			
			if(m_bTodayReward)				// 오늘 날짜에 보상을 받았다면 +1
			{
				m_nRewardDay++;
			}
			
			m_bTodayReward = false;
			
			if(m_nRewardDay >= 15)
			{
				m_nRewardDay = 0;
			}
		}

		public int getRewardCount(int nIndex) {
			return m_pRewardList[nIndex];
		}

	}
}
