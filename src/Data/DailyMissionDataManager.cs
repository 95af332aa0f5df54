/*
 * Owns one DailyMissionData per table row and routes progress, claims and resets to them. A
 * progress update saves only the changed mission locally. A claim saves base data and all missions
 * locally and also pushes both to Firebase, while a reset saves locally only. init builds the list
 * that the other methods read, and remove discards it.
 */
namespace com.alrivex.battlecat.data
{
	using UnityEngine;
	using System.Collections.Generic;
	using com.alrivex.battlecat.server;
	
	public class DailyMissionDataManager
	{
		public onUpdateData onUpdateDailyMission;
		private List<DailyMissionData> m_pDailyMissionDataList;
		
		public DailyMissionDataManager()
		{
			
		}
		
		/// <summary>
		/// Entries follow table order, so list position equals table position; getMissionData
		/// relies on each E_DAILY_MISSION value matching that position. Later calls do nothing once
		/// the list exists.
		/// </summary>
		public void init()
		{
			if(m_pDailyMissionDataList != null)
				return;
			
			m_pDailyMissionDataList = new List<DailyMissionData>();
			DailyMissionTable[] pMissionTable = DataTableManager.getInstance().dataTable.DailyMission;
			for(int i=0; i<pMissionTable.Length; i++)
			{
				DailyMissionData pMissionData = new DailyMissionData();
				pMissionData.setTable(pMissionTable[i]);
				m_pDailyMissionDataList.Add(pMissionData);
			}
		}

		public void resetData()
		{
			for(int i=0; i<m_pDailyMissionDataList.Count; i++)
			{
				m_pDailyMissionDataList[i].reset();
			}

			saveData();
		}
		
		/// <summary>
		/// Pairs saved records with missions by position; a shorter saved array leaves later
		/// missions untouched, but it must not be longer than the mission list.
		/// </summary>
		public void setLocalData(LocalDailyMissionCoordData[] pDailyMissionDataList)
		{
			for(int i=0; i<pDailyMissionDataList.Length; i++)
			{
				DailyMissionData pMissionData = m_pDailyMissionDataList[i];
				pMissionData.setData(pDailyMissionDataList[i]);
			}
		}
		
		public DailyMissionData getMissionData(E_DAILY_MISSION eDailyMission)
		{
			return m_pDailyMissionDataList[(int)eDailyMission];
		}

		/// <summary>
		/// Same sequence as the overload below: claim the current stage, notify listeners, save
		/// locally, then push base and mission data to Firebase.
		/// </summary>
		public void getRewardMission(E_DAILY_MISSION eDailyMission)
		{
			getMissionData(eDailyMission).getReward();

			// Daily 팝업 갱신
			if(onUpdateDailyMission != null)
				onUpdateDailyMission();
			
			saveData();
			
			Singleton<FirebaseServer>.Instance.SaveBaseData();
			Singleton<FirebaseServer>.Instance.SaveDailyMissionData();
		}

		public void getRewardMission(DailyMissionData pData)
		{
			pData.getReward();
			
			// Daily 팝업 갱신
			if(onUpdateDailyMission != null)
				onUpdateDailyMission();
			
			saveData();
			
			Singleton<FirebaseServer>.Instance.SaveBaseData();
			Singleton<FirebaseServer>.Instance.SaveDailyMissionData();
		}
		
		/// <summary>
		/// nValue is a delta added to the current progress. Listeners are notified only when the
		/// mission is then claimable, and only this one mission is saved.
		/// </summary>
		public void setMissionValue(E_DAILY_MISSION eDailyMission, int nValue)
		{
			DailyMissionData pDailyMissionData = getMissionData(eDailyMission);
			pDailyMissionData.Value += nValue;
			if(pDailyMissionData.isReward() && onUpdateDailyMission != null) onUpdateDailyMission();
			LocalServer.getInstance().saveDailyMission(pDailyMissionData);
		}
		
		public void saveData()
		{
			LocalServer.getInstance().saveBaseData();
			LocalServer.getInstance().saveDailyMission();
		}
		
		public List<DailyMissionData> getDailyList
		{
			get{ return m_pDailyMissionDataList; }
		}

		public bool isComplete()
		{
			for(int i=0; i<m_pDailyMissionDataList.Count; i++)
			{
				if(!m_pDailyMissionDataList[i].isComplete) return false;
			}
			return true;
		}

		public bool isReward()
		{
			for(int i=0; i<m_pDailyMissionDataList.Count; i++)
			{
				if(m_pDailyMissionDataList[i].isReward()) return true;
			}
			return false;
		}


		/// <summary>
		/// Unlinks each mission from its table and nulls the list so that init can build it again.
		/// </summary>
		public void remove()
		{
			if(m_pDailyMissionDataList != null)
			{
				for(int i=0; i<m_pDailyMissionDataList.Count; i++)
				{
					m_pDailyMissionDataList[i].remove();
				}
				m_pDailyMissionDataList.Clear();
				m_pDailyMissionDataList = null;
			}
		}
	}
}
