/*
 * Sets up the single boss-map floor from the given map data, copies the floor's start and end
 * marker positions back into that data, and shows one of two map objects depending on the stage's
 * main index.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
	public class BossMapManager : MonoBehaviour
	{

		public GameObject m_Map01;
		public GameObject m_Map02;

		public MapFloor m_BossMapFloor;

		private StageCameraController m_pCamera;

		private MapData m_pMapData;

		public void setMapFloor(MapData pMapData)
		{
			m_pMapData = pMapData;
			m_BossMapFloor.setData (9, pMapData);
			m_BossMapFloor.setPosition ();
			m_pMapData.StartPosition = m_BossMapFloor.StartPosition;
			m_pMapData.EndPosition = m_BossMapFloor.EndPosition;
			// A main index ending in 9 shows the second map object; for example 19 % 10 is 9,
			// while 18 shows the first object.
			if (m_pMapData.getStageData ().MainIndex % 10 == 9)  // 보스맵이면
			{
				m_Map01.gameObject.SetActive(false);
				m_Map02.gameObject.SetActive(true);
			}
			else
			{
				m_Map01.gameObject.SetActive(true);
				m_Map02.gameObject.SetActive(false);
			}
		}

		public MapData getMapFloor()
		{
			return m_pMapData;
		}

		public void action(float fElapsed)
		{
			if (m_pCamera == null || m_pCamera.isEffect) return;

			float startX = m_pCamera.transform.position.x - 4f;
			float endX = m_pCamera.transform.position.x + 4f;
		}

		public void remove()
		{
			m_pCamera = null;
			if (m_pMapData != null)
			{
				m_pMapData.remove ();
				m_pMapData = null;
			}
		}
	}
}
