/*
 * Shows the mercenary roster as a vertical scroll list. setList creates a hidden slot for every
 * mercenary up front, and updateList reveals a prefix of them: the unlocked ones plus the next
 * locked one. action shows only the revealed slots inside a five-row window around the scroll
 * position and ticks every revealed slot. The native ad block is kept just below the last revealed
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ui.menu
{
	/// <summary>
	/// <para>desc : 동료부대의 리스트를 구현합니다.</para>
	/// </summary>
	public class UIMercenaryList : MonoBehaviour
	{
		public RectTransform m_RectTransform;
		public Native_ADS m_Native_ADS;
		/// <summary>
		/// <para>desc : 동료부대 리스트 동작</para>
		/// </summary>
		private List<UIMercenarySlot> m_pSlotList;

		/// <summary>
		/// Every created slot, in mercenary order; m_pSlotList is always a prefix of it.
		/// </summary>
		private List<UIMercenarySlot> m_pTotalList;

		/// <summary>
		/// Time of the last ad refresh read from GameTimer; it starts at 0.
		/// </summary>
		double m_bLastUpdateAds;

		private void Awake()
		{

		}

		/// <summary>
		/// <para>desc : 동료부대의 리스트를 설정합니다.</para>
		/// </summary>
		/// <param name="pMercenaryList">동료 데이터 리스트</param>
		public void setList(List<MercenaryData> pMercenaryList)
		{
			m_pSlotList = new List<UIMercenarySlot>();
			m_pTotalList = new List<UIMercenarySlot>();

			for (int i =0; i < pMercenaryList.Count; ++i)
			{
				UIMercenarySlot pSlot = GameObject.Instantiate<UIMercenarySlot>(Resources.Load<UIMercenarySlot>("Prefabs/ui/menu/mercenary/MercenarySlot"));
				pSlot.transform.SetParent(m_RectTransform);
				Vector3 vPos = pSlot.transform.localPosition;
				vPos.x = 0;
				// Rows are 120 units apart starting at -60, so mercenary 2 sits at y = -300.
				vPos.y = -60 - (i * 120);
				pSlot.transform.localPosition = vPos;
				pSlot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				pSlot.setData(pMercenaryList[i]);
				m_pTotalList.Add(pSlot);
				pSlot.gameObject.SetActive(false);
			}
			updateList(pMercenaryList);
		}

		public void close()
		{
			for (int i = 0; i < m_pTotalList.Count; ++i)
				m_pTotalList[i].close();
		}

		/// <summary>
		/// <para>desc : 동료부대의 리스트를 갱신합니다.</para>
		/// </summary>
		public void updateList(List<MercenaryData> pMercenaryList)
		{
			// Continues from where the revealed prefix ended and stops at the first mercenary
			// below level 1, so a locked entry ends the run.
			for (int i = m_pSlotList.Count; i < pMercenaryList.Count; ++i)
			{
				if (pMercenaryList[i].Level < 1)
					break;

				UIMercenarySlot pCurrentSlot = m_pTotalList[i];
				m_pSlotList.Add(pCurrentSlot);
			}


			for (int i = 0; i < m_pSlotList.Count; ++i)
			{
				UIMercenarySlot pSlot = m_pSlotList[i];

				pSlot.updateLevel();
				pSlot.onUpdatePrice();
				pSlot.updateSkillList();
			}

			// Appends the next locked slot after the unlocked run. For levels 3, 1, 0, 0 the loop
			// reveals slots 0 and 1 and this line adds slot 2, giving three rows; the appended
			// slot is not refreshed in this call.
			if (m_pSlotList.Count == 0 || (pMercenaryList[m_pSlotList.Count - 1].Level > 0 && m_pSlotList.Count < pMercenaryList.Count))
				m_pSlotList.Add(m_pTotalList[m_pSlotList.Count]);

			Vector2 vSize = m_RectTransform.sizeDelta;
			// Content height is 120 per row plus 150, so three rows give 510.
			vSize.y = m_pSlotList.Count * 120 + 150;
			m_RectTransform.sizeDelta = vSize;

			m_Native_ADS.transform.localPosition = new Vector3(0, -60 - m_pSlotList.Count * 120, 0);
		}

		public void active()
		{
			
			Vector2 pos = m_RectTransform.localPosition;
			// Content shorter than 338 stays at y = 0; taller content is shifted by the excess, so
			// a height of 510 gives y = 172.
			if (m_RectTransform.sizeDelta.y < 338.0f)
				pos.y = 0;
			else
				pos.y = m_RectTransform.sizeDelta.y - 338.0f;
			m_RectTransform.localPosition = pos;

			gameObject.SetActive(true);

			m_Native_ADS.UpdateNativeAds();
		}

		public void UpdateAds()
		{
			// Refreshes the ads at most once per 30 units of GameTimer time.
			if (GameTimer.Instance.CurrentTime < m_bLastUpdateAds + 30)
				return;
			m_Native_ADS.UpdateNativeAds();
			m_bLastUpdateAds = GameTimer.Instance.CurrentTime;
		}

		public void action(float fElapsed)
		{
			Vector2 pos = m_RectTransform.localPosition;
			// The int cast truncates toward zero. So y = 60 gives start 0 and rows 0 to 4, y = 0
			// gives -1, clamped to 0, with rows 0 to 3, and y = 600 gives rows 4 to 8.
			int nStartIndex = (int)((pos.y - 120) / 120);
			int nEndIndex = nStartIndex + 5;

			if (nStartIndex < 0)
				nStartIndex = 0;

			for (int i=0; i < m_pSlotList.Count; ++i)
			{
				if(i >= nStartIndex && i < nEndIndex)
				{
					m_pSlotList[i].gameObject.SetActive(true);
				}
				else
				{
					m_pSlotList[i].gameObject.SetActive(false);
				}
				m_pSlotList[i].action(fElapsed);
			}
		}

		public void deactive()
		{
			gameObject.SetActive(false);
		}

		public void remove()
		{
			if(m_pSlotList != null)
			{
				m_pSlotList.Clear();
				m_pSlotList = null;
			}

			// Slots are removed only through m_pTotalList, since m_pSlotList holds the same
			// objects.
			if (m_pTotalList != null)
			{
				for(int i=0; i < m_pTotalList.Count; ++i)
					m_pTotalList[i].remove();
				m_pTotalList.Clear();
				m_pTotalList = null;
			}
		}
	}

}
