/*
 * Loads the floor prefabs for a stage's road, lays the stage's map entries out end to end, and
 * shows only the floors near the camera. setMapList loads four floors one after another and
 * dispatches E_LOAD_MAP_RESOURCE_COMPLETE when the last is in; setInitPosition must run after
 * that, because it indexes the loaded floors by map type. Floors are shared by all entries of the
 * same type, so action attaches and releases them per entry as the camera moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.game
{
	public class MapManager : MonoBehaviour
	{
		public SpriteRenderer m_NormalMapBg;

		private List<MapFloor> m_pFloorList;

		private StageCameraController m_pCamera;

		private MapData m_pCurrentMap;

		private int m_nLoadCount;
		private List<MapData> m_pMapList;
		private int m_nBgIndex;
		private int m_nRoadIndex;

		void Awake()
		{
		}

		public void setCamera(StageCameraController pCamera)
		{
			m_pCamera = pCamera;
		}

		public void setMapList(List<MapData> pMapList, int nFloor, onResourceLoadComplete pResourceLoadComplete)
		{
			m_pFloorList = new List<MapFloor>();

			m_pMapList = pMapList;
			m_nLoadCount = 0;

			// 2층일 경우 1, 1-2를 지워주고 시작해야 함.
			if (nFloor == 2)
			{
				m_pMapList[0].remove ();
				m_pMapList.RemoveAt (0);
				// After the first RemoveAt the former second entry sits at index 0, so this
				// removes the original second map.
				m_pMapList[0].remove ();
				m_pMapList.RemoveAt (0);
			}
			// Background and road come from the first remaining map; the road index picks which
			// prefab set is loaded.
			m_nBgIndex = m_pMapList [0].getStageData ().BgIndex;
			m_nRoadIndex = m_pMapList [0].getStageData ().RoadIndex;

			m_NormalMapBg.sprite = SpriteManager.instance.getStageBgSprite ((E_STAGE_BG)m_nBgIndex);
			StartCoroutine (LoadMap ());
		}

		IEnumerator LoadMap()
		{
			ResourceRequest loadObject = null;
			// Counts 0 to 2 load suffixes 00, 01 and 02, and the fourth load reuses 00; road 2
			// gives map_2_00, map_2_01, map_2_02 and map_2_00 again.
			if (m_nLoadCount != 3)
				loadObject = Resources.LoadAsync<MapFloor> ("Prefabs/game/map/map_" + m_nRoadIndex.ToString() + "_0" + m_nLoadCount.ToString());
			else
				loadObject = Resources.LoadAsync<MapFloor> ("Prefabs/game/map/map_" + m_nRoadIndex.ToString() + "_00");
			while (loadObject.isDone == false)
			{
				yield return 0;
			}
			MapFloor pFloor = (MapFloor)Instantiate (loadObject.asset);
			m_pFloorList.Add (pFloor);

			pFloor.gameObject.transform.SetParent (transform);
			pFloor.gameObject.SetActive (false);

			m_nLoadCount++;
			// Each finished load starts the next one, so the loads run in sequence and the list
			// order matches the load order.
			if (m_nLoadCount < 4)
			{
				StartCoroutine (LoadMap ());
			}
			else
			{
				MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_LOAD_MAP_RESOURCE_COMPLETE, 0f, null);
				StopCoroutine(LoadMap());
			}
		}

		public void setInitPosition()
		{
			Vector3 diff = Vector3.zero;
			Vector3 diffEnd = Vector3.zero;

			for (int i = 0; i < m_pMapList.Count; i++)
			{
				// The same floor instance serves every entry of this map type; it is moved here
				// only to measure positions, which are then stored in the map data.
				MapFloor pFloor = m_pFloorList[(int)m_pMapList[i].mapType];

				if (i == 0)
				{
					pFloor.transform.position = new Vector3(-3f, 1f, 0);  // 올바른 위치에 배치하기 위하여, 초기화.
				}
				else
				{
					MapData mapData = m_pMapList[i-1];

					float nX = mapData.EndPosition.x;
					float nY = mapData.EndPosition.y;

					pFloor.transform.position = new Vector3(nX, nY, 0f);

					// Shifts the floor so its start marker lands on the previous end: with the
					// pivot moved to x 10 and the start marker at x 9, the shift of 1 puts the
					// pivot at 11 and the start at 10.
					nX = pFloor.transform.position.x + ((mapData.EndPosition.x - pFloor.StartPosition.x));
					nY = pFloor.transform.position.y + ((mapData.EndPosition.y - pFloor.StartPosition.y));
					pFloor.transform.position = new Vector3(nX, nY, 0f);

					// Links the entries into a chain for getMapData; the last entry gets no link
					// here.
					mapData.NextMapData = m_pMapList[i];
				}
				pFloor.setPosition();

				m_pMapList[i].CurrentPosition = pFloor.transform.position;
				m_pMapList[i].StartPosition = pFloor.StartPosition;
				m_pMapList[i].EndPosition = pFloor.EndPosition;
			}
		}

		public MapData getMapData(MapData pCurrentMapData)
		{
			if (pCurrentMapData == null) return m_pMapList[0];
			else return pCurrentMapData.NextMapData;
		}

		/// <summary>
		/// Finds the first entry whose SubIndex matches, or index 0 if none does, then steps
		/// nMonsterIndex entries ahead; a match at 4 with monster index 2 returns entry 6, and the
		/// sum must stay inside the list.
		/// </summary>
		public MapData getMapDataFromStageInfo(int nSubIndex, int nMonsterIndex)
		{
			MapData pMapData = null;

			int nIdx = 0;
			for (int i = 0; i < m_pMapList.Count; i++)
			{
				if (m_pMapList[i].getStageData().SubIndex == nSubIndex)
				{
					nIdx = i;
					break;
				}
			}
			pMapData = m_pMapList[nIdx + nMonsterIndex];

			return pMapData;
		}

		public MapFloor getMapFloor(int nIndex)
		{
			for (int i = 0; i < m_pFloorList.Count; i++)
			{
				if (m_pFloorList[i].Index == nIndex)
				{
					return m_pFloorList[i];
				}
			}

			return null;
		}

		public MapData getCurrentMapData()
		{
			return m_pCurrentMap;
		}

		public MapData getBossMapData()
		{
			return m_pMapList[m_pMapList.Count - 1];
		}

		public void setCurrentMapData(MapData pMapData)
		{
			m_pCurrentMap = pMapData;
		}

		public Vector3 getStageEndPosition()
		{
			if (m_pMapList == null || m_pMapList.Count == 0) return Vector3.zero;

			return m_pMapList [m_pMapList.Count - 1].EndPosition;
		}

		public void action(float fElapsed)
		{
			// The visible window is the camera x plus or minus 4; a camera at x 20 keeps entries
			// overlapping 16 to 24 and releases an entry ending at 15.
			if (m_pCamera == null || m_pCamera.isEffect || m_pFloorList == null || m_pFloorList.Count == 0) return;

			float startX = m_pCamera.transform.position.x - 4f;
			float endX = m_pCamera.transform.position.x + 4f;

			for (int i = 0; i < m_pMapList.Count; i++)
			{
				MapData mapData = m_pMapList[i];

				if (mapData.EndPosition.x >= startX)
				{
					if (mapData.StartPosition.x <= endX)
					{
						if (mapData.MapFloor == null)
						{
							// Entries with floor index 1 show the E_END floor instead of their own
							// type's floor.
							if (mapData.floorIndex != 1)
								mapData.MapFloor = m_pFloorList [(int)mapData.mapType];
							else
								mapData.MapFloor = m_pFloorList [(int)E_MAP_TYPE.E_END];
							mapData.MapFloor.gameObject.SetActive(true);
							// Placed at the position recorded by setInitPosition, since the shared
							// floor may last have been moved for another entry.
							mapData.MapFloor.transform.position = mapData.CurrentPosition;
						}

						continue;
					}
				}
				else
				{
					if (mapData.EndPosition.x < startX)
					{

					}
					else if (mapData.StartPosition.x > endX)
					{

					}
					else
					{
						continue;
					}
				}

				// A shared floor still held by another stage stays shown and returns to that stage.
				if (mapData.MapFloor != null)
				{
					MapData pHolder = findOtherHolder(mapData);
					if (pHolder == null)
						mapData.MapFloor.gameObject.SetActive(false);
					else
						pHolder.MapFloor.transform.position = pHolder.CurrentPosition;
				}

				// Cleared for each entry outside the window, so its next return into view
				// reattaches and repositions a floor.
				mapData.MapFloor = null;
			}

			m_NormalMapBg.gameObject.transform.position = new Vector3(m_pCamera.transform.position.x, m_pCamera.transform.position.y + 1.9f, 0);
		}

		private MapData findOtherHolder(MapData pMapData)
		{
			for (int i = 0; i < m_pMapList.Count; i++)
			{
				if (m_pMapList[i] != pMapData && m_pMapList[i].MapFloor == pMapData.MapFloor) return m_pMapList[i];
			}
			return null;
		}

		public void removeStageList()
		{
			if (m_pMapList != null)
			{
				for (int i = 0; i < m_pMapList.Count; i++)
				{
					if (m_pMapList[i] != null) m_pMapList[i].remove();
				}
				m_pMapList.Clear();
				m_pMapList = null;
			}

			if (m_pFloorList == null) return;

			for (int i = 0; i < m_pFloorList.Count; i++)
			{
				m_pFloorList[i].remove();
			}
			m_pFloorList.Clear();
			m_pFloorList = null;
		}

		public List<MapData> getMapList()
		{
			return m_pMapList;
		}

		public void remove()
		{
			removeStageList();
			m_pCamera = null;
			m_pCurrentMap = null;
		}

		public void OnDestroy()
		{
		}
	}
}
