/*
 * Serializable row for one daily mission, with parallel per-stage goal and reward arrays.
 */
using System;

namespace com.alrivex.battlecat.data
{
	[Serializable]
	public class DailyMissionTable
	{
		public int Index;
		public string Name;
		public string Desc;
		public int[] Value;
		public int[] Reward;
	}
}
