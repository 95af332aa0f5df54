/*
 * Tracks one staged daily mission. Progress builds up in m_nValue, and m_nReward is the stage
 * index into the table's Value (goal) and Reward arrays. Each claim uses up one goal's worth of
 * progress and moves to the next stage. Once the stage passes the last goal, the mission is
 * complete and reports zero for both goal and reward.
 */
namespace com.alrivex.battlecat.data
{
	using UnityEngine;
	using com.alrivex.battlecat.server;

	public class DailyMissionData
	{
		private DailyMissionTable m_pTable;
		private int m_nValue;					// 미션 진행 값
		private int m_nReward;					// 보상 받은 횟수

		public DailyMissionData()
		{

		}

		public void setTable(DailyMissionTable pTable)
		{
			m_pTable = pTable;
		}

		public void setData(LocalDailyMissionCoordData pCoordData)
		{
			m_nValue = pCoordData.Value;
			m_nReward = pCoordData.RewardIndex;
		}

		public void setValue(int nValue)
		{
			m_nValue = nValue;
		}

		public bool isReward()
		{
			if(isComplete) return false;
			if(m_nValue >= GoalValue) return true;
			return false;
		}
		
		/// <summary>
		/// Surplus carries over: with goals {10, 30} and progress 25, a claim leaves 15 toward the
		/// goal of 30 and moves to stage 1.
		/// </summary>
		public void getReward()
		{
			if(isComplete) return;
			m_nValue -= GoalValue;
			m_nReward++;
		}

		/// <summary>
		/// Needs setTable first; after remove the table is null and every getter that reads the
		/// table throws.
		/// </summary>
		public bool isComplete
		{
			get{ return m_nReward >= m_pTable.Value.Length; }
		}

		public void reset()
		{
			m_nValue = 0;
			m_nReward = 0;
		}

		public int Index
		{
			get { return m_pTable.Index; }
		}

		public string Name
		{
			get { return m_pTable.Name; }
		}

		public string Desc
		{
			get { return m_pTable.Desc; }
		}

		public int Value
		{
			get { return m_nValue; }
			set{ m_nValue = value; }
		}

		public int Reward
		{
			get { return m_nReward; }
		}

		public int RewardValue
		{
			get 
			{ 
				if(isComplete) return 0;
				return m_pTable.Reward[m_nReward];
			}
		}

		public int MissionMaxCount
		{
			get{ return m_pTable.Reward.Length; }
		}

		public int GoalValue
		{
			get 
			{
				if(isComplete) return 0;
				return m_pTable.Value[m_nReward];
			}
		}

		public void remove()
		{
			m_pTable = null;
		}
	}
}
