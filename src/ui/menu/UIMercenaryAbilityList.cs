/*
 * Builds a horizontal row of ability slots for one mercenary, one per LevelAbility entry, and
 * shades them by how far the mercenary's skills are opened. setList creates the slots once,
 * updateSkillList recomputes each slot's look from openSkillIndex, and remove destroys the slots.
 */
using System.Collections.Generic;

using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui.menu
{
	/// <summary>
	/// <para>desc : 동료의 능력 리스트 ui 입니다.</para>
	/// </summary>
	public class UIMercenaryAbilityList : MonoBehaviour
	{
		private List<UIMercenaryAbilitySlot> m_pSlotList;

		private MercenaryData m_pMercenaryData;

		public void setList(MercenaryData pMercenaryData)
		{
			// A list that is already built is kept as it is, so later calls with other data are
			// ignored until remove clears it.
			if (m_pSlotList != null)
				return;

			m_pSlotList = new List<UIMercenaryAbilitySlot>();
			m_pMercenaryData = pMercenaryData;
			for (int i=0; i < m_pMercenaryData.LevelAbility.Length; ++i)
			{
				UIMercenaryAbilitySlot pSlot = GameObject.Instantiate<UIMercenaryAbilitySlot>(Resources.Load<UIMercenaryAbilitySlot>("Prefabs/ui/menu/mercenary/MercenaryAbilitySlot"));
				pSlot.transform.SetParent(transform);
				Vector3 vPos =pSlot.transform.localPosition;
				// Slots sit 42 units apart starting at x = -106, so index 3 lands at 20.
				vPos.x = -106.0f + i * 42.0f;
				vPos.y = 0.0f;
				pSlot.transform.localPosition = vPos;
				pSlot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				pSlot.setData(m_pMercenaryData.LevelAbility[i], i);
				m_pSlotList.Add(pSlot);
			}
			updateSkillList();
		}

		public void updateSkillList()
		{
			if(m_pSlotList == null)
				return;

			for (int i=0; i < m_pSlotList.Count; ++i)
			{
				// With openSkillIndex 1, slots 0 and 1 are shown opened, slot 2 is learnable only
				// when learnSkillState returns 2, and slots 3 and up stay disabled.
				if(m_pMercenaryData.openSkillIndex >= i)
				{
					m_pSlotList[i].open();
				}
				else if(m_pMercenaryData.openSkillIndex +1 == i)
				{
					if(m_pMercenaryData.learnSkillState() == 2)
						m_pSlotList[i].learnAble();
					else
						m_pSlotList[i].learnDisable();
				}
				else
				{
					m_pSlotList[i].learnDisable();
				}
			}
		}

		public void remove()
		{
			m_pMercenaryData = null;

			if (m_pSlotList == null)
				return;

			// Each slot destroys its own game object before the list is dropped.
			for (int i=0; i < m_pSlotList.Count; ++i)
				m_pSlotList[i].remove();
			m_pSlotList.Clear();
			m_pSlotList = null;
		}
	}
}
