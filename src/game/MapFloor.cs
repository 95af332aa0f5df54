/*
 * A placeable floor piece whose start and end marker transforms mark where it begins and ends;
 * managers move the piece, then read the markers to chain pieces and record positions.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
	public class MapFloor : MonoBehaviour
	{
		public Transform m_StartPosition;
		public Transform m_EndPosition;

		private Vector3 m_vStartPosition;
		private Vector3 m_vEndPosition;

		private int m_nIndex;

		private MapData m_pMapData;

		public void setData(int nIndex, MapData pMapData)
		{
			m_nIndex = nIndex;
			m_pMapData = pMapData;
		}

		public void setPosition()
		{
			m_vStartPosition = transform.position - m_StartPosition.position;
			m_vEndPosition = transform.position - m_EndPosition.position;
		}

		/// <summary>
		/// Read live from the marker transforms, so the value follows the piece whenever it is
		/// moved.
		/// </summary>
		public Vector3 StartPosition
		{
			get { return m_StartPosition.position; }
		}

		public Vector3 EndPosition
		{
			get { return m_EndPosition.position; }
		}
		/// <summary>
		/// Vector from the start marker to the end marker; a start at (2,0) and an end at (10,1)
		/// give (8,1).
		/// </summary>
		public Vector3 Distance
		{
			get { return m_EndPosition.position - m_StartPosition.position; }
		}

		public int Index
		{
			get { return m_nIndex; }
		}

		public StageData StageData
		{
			get { return m_pMapData.getStageData (); }
		}

		public MapData MapData
		{
			get { return m_pMapData; }
		}

		public E_MAP_TYPE MapType
		{
			get { return m_pMapData.mapType; }
		}

		public int FloorIndex
		{
			get { return m_pMapData.floorIndex; }
		}

		public void remove()
		{
			m_pMapData = null;
			Destroy (gameObject);
		}
	}
}
