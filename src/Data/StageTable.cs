/*
 * Serializable Stage table row; StageData reads its resources, monster ids, boss ids and
 * per-sub-stage mini-boss ids.
 */
using UnityEngine;

namespace com.alrivex.battlecat.data
{
    [System.Serializable]
	public class StageTable
	{
        public int Index;
        public int BgResource;
        public int RoadResource;
        public string StageName;
        public int[] Monster;
        public int[] MiniBoss;
        public int CastleBoss;
        public int StageBoss;
    }
}
