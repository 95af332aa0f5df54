/*
 * Serializable Shop table row wrapped by ShopData; Function is a duration in seconds or a cash
 * amount.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    [System.Serializable]
	public class ShopTable
	{
        public int Index;
        public string Name;
        public string Desc;
        public string Resource_Name;
        public double Function;
        public string Inapp;
        public int Bonus;
        public float Price;
        public int Price_Type;
	}
}
