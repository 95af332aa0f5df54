/*
 * Serializable row of character stats; the data table holds arrays of these for allies and
 * enemies, each wrapped by a CharacterData.
 */
using UnityEngine;
using System;

namespace com.alrivex.battlecat.data
{
    [Serializable]
    public class CharacterTable
    {
        public int Index;
        public string Name;
        public string Resource_Name;
        public string Desc;
        public float Init_Position_X;
        public float Init_Position_Y;
        public int Attack_Frame;
        public float Attack_Range;
        public float Scale;
    }
}
