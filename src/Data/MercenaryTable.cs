/*
 * Serializable table row for one mercenary: name, resource name, price fields, level ability
 * arrays and a Stern_Cool value.
 */
using System;

namespace com.alrivex.battlecat.data
{
	[Serializable]
	public class MercenaryTable
	{
		public int Index;
		public string Name;
		public string Resource_Name;
		public double Lock_Price;
		public double Price;
		public double Price_Up;
		public int[] Level_Ability;
		public int Stern_Cool;

		// 팝업에서 사용
		public float[] Level_Ability_Value;				// 레벨 Ability에 따른 Increase 테이블
		public double[] Level_Ability_Price;
	}
}
