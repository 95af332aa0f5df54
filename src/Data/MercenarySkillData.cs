/*
 * Holds a mercenary skill's type, value, name, description and learned flag, which learnSkill sets
 * and nothing here clears. MercenarySkillTable is the serializable row with index, name and
 * description.
 */
namespace com.alrivex.battlecat.data 
{
	using System;
	using UnityEngine;
	public class MercenarySkillData
	{
		private int m_nSkillType;
		private int m_nSkillValue;
		private bool m_bLearnSkill;
		private string m_szSkillDesc;
		private string m_szSkillName;

		public MercenarySkillData()
		{

		}

		public void setSkillData(int nSkillType, int nSkillValue)
		{

		}

		public void learnSkill()
		{
			m_bLearnSkill = true;
		}

		public string getSkillDesc
		{
			get { return m_szSkillDesc; }
		}

		public string getSkillName
		{
			get { return m_szSkillName; }
		}

		public bool isLearnSkill
		{
			get { return m_bLearnSkill; }
		}

		public int SkillType
		{
			get { return m_nSkillType; }
		}

		public int SkillValue
		{
			get { return m_nSkillValue; }
		}
	}

	[Serializable]
	public class MercenarySkillTable
	{
		public int Index;
		public string Name;
		public string Desc;
	}
}
