/*
 * Shows the stage map, with one castle icon per list entry and an arrow placed at the current
 * stage.
 */
using com.alrivex.battlecat.data;
using UnityEngine;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class StageMapPopup : Popup
	{
		public StageMapIcon[] m_StageMapIconList;

		public GameObject m_Arrow;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_STAGE_MAP;
			// Icon i takes the Resource_Index of castle row i, so the castle table must have at
			// least as many rows as there are icons.
			for (int i = 0; i < m_StageMapIconList.Length; i++)
			{
				m_StageMapIconList[i].setCastleData(DataTableManager.getInstance().dataTable.Castle[i].Resource_Index);
			}
		}

		public override void open()
		{
			base.open();
			// The current main stage is taken modulo 30; for example, stage 47 points at icon 17.
			// The icon list needs 30 entries for every index to exist.
			setMainIndex(GameDataManager.getInstance().stageDataManager.currentMainStage % 30);
		}

		private void setMainIndex(int nIndex)
		{
			Vector3 localPosition = m_StageMapIconList[nIndex].gameObject.transform.localPosition;
			// The arrow is placed 60 units below the chosen icon in local space.
			localPosition.y -= 60f;
			m_Arrow.gameObject.transform.localPosition = localPosition;
		}
	}
}
