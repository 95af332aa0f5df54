/*
 * Serializable elf row: Value and ValueUp are parallel per-index arrays, and ElfData grows values
 * and price linearly with level.
 */
using UnityEngine;
using System;

namespace com.alrivex.battlecat.data
{
    [Serializable]
    public class ElfTable
    {
        public int Index;
        public string Name;
        public string Desc;
        public string Resource_Name;
        public int Resource_Index;

        public float[] Value;
        public float[] ValueUp;

        public int Price;
        public int PriceUp;

        public int LimitLevel;
    }
}
