/*
 * Holds one segment of a stage's map: the stage it belongs to, whether it is a floor or a
 * connector between floors, and its floor number. The position vectors, the next segment and the
 * floor object stay empty until other code assigns them through the properties, so a chain of
 * segments can be walked through NextMapData. remove drops the references but keeps the type,
 * index and positions.
 */
using UnityEngine;
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.data
{
    public class MapData {

        private StageData m_pStageData;
        private E_MAP_TYPE m_eMapType;
        private int m_nFloorIndex;

        private Vector3 m_vStartPosition;
        private Vector3 m_vEndPosition;
        private Vector3 m_vCurrentPosition;

        private MapData m_pNextMapData;
        private MapFloor m_pMapFloor;

        public MapData()
        {

        }

        /// <summary>
        /// StageData.getMapDataList builds segments this way, passing -1 as the floor index for up
        /// and down connectors.
        /// </summary>
        public MapData(StageData pStageData, E_MAP_TYPE eMapType, int nFloorIndex)
        {
            setData(pStageData, eMapType, nFloorIndex);
        }

        public void setData(StageData pStageData, E_MAP_TYPE eMapType, int nFloorIndex)
        {
            m_pStageData = pStageData;
            m_eMapType = eMapType;
            m_nFloorIndex = nFloorIndex;
        }

        /// <summary>
        /// Throws if no stage has been set, as after the parameterless constructor or after remove.
        /// </summary>
        public string stageName { get { return m_pStageData.stageName; } }
        public StageData getStageData() { return m_pStageData; }
        public E_MAP_TYPE mapType { get { return m_eMapType; } }
        public int floorIndex { get { return m_nFloorIndex; } }

        public Vector3 StartPosition { get { return m_vStartPosition; } set { m_vStartPosition = value; } }
        public Vector3 EndPosition { get { return m_vEndPosition; } set { m_vEndPosition = value; } }
        public Vector3 CurrentPosition { get { return m_vCurrentPosition; } set { m_vCurrentPosition = value; } }

        public MapData NextMapData { get { return m_pNextMapData; } set { m_pNextMapData = value; } }
        public MapFloor MapFloor { get { return m_pMapFloor; } set { m_pMapFloor = value; } }

        public void remove()
        {
            m_pStageData = null;
            m_pMapFloor = null;
            m_pNextMapData = null;
        }
    }
}
