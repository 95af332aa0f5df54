/*
 * Shows every mercenary with a level above zero in the same five-column grid as the deck picker.
 * open fetches the data manager and refreshes the grid, building the slot views on first use.
 * Clicking a slot opens the hint list popup for that mercenary. remove calls remove on each slot
 * view and drops the list, so the next open builds it again.
 */
using UnityEngine;
using System;
using com.alrivex.battlecat.data;
using System.Collections.Generic;
 
namespace com.alrivex.battlecat.popup 
{
	public class PopupMercenaryListCombine : Popup 
	{
		public RectTransform m_RectTransform;
		
		private List<PopupMercenarySlot> m_pSlotList;
		
		private MercenaryDataManager m_pMercenaryDataManager;
		
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_MERCENARY_LIST_COMBINE;
		}
		
		public override void open ()
		{
			base.open ();
			
			// The manager must be set before updateList, since createList reads MercenaryList from
			// it.
			m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;
			updateList();
		}
		
		private void updateList()
		{
			if( m_pSlotList == null )
				createList();
			
			int nCount = 0;
			
			for(int i = 0; i < m_pSlotList.Count; i ++ )
			{
				// Level 0 fighters are hidden; the row count runs to the last shown fighter's list index.
				if( m_pSlotList[i].getData().Level == 0 )
				{
					m_pSlotList[i].gameObject.SetActive(false);
				}
				else
				{
					m_pSlotList[i].gameObject.SetActive(true);
					nCount = i + 1;
				}
				
				m_pSlotList[i].update();
			}
			
			// Five per row at 132 units each, e.g. a last shown fighter at index 10 gives 3 rows, a height of 396.
			nCount = (int)Math.Ceiling( nCount / 5d );
			
			Vector2 size = m_RectTransform.sizeDelta;
			
			size.y = nCount * 132;
			
			m_RectTransform.sizeDelta = size;
		}
		
		private void createList()
		{
			m_pSlotList = new List<PopupMercenarySlot>();
			
			for(int i = 0; i < m_pMercenaryDataManager.MercenaryList.Count; i ++ )
			{
				PopupMercenarySlot pSlot = GameObject.Instantiate<PopupMercenarySlot> (Resources.Load<PopupMercenarySlot>("Prefabs/popup/mercenarymgr/MercenarySlot"));
				pSlot.transform.SetParent (m_RectTransform);
				
				Vector3 pos = pSlot.transform.localPosition;
				
				// Index i sits in column i % 5 and row i / 5, e.g. index 12 lands at x 0, y -329.
				pos.x = -132 * 2 + (i % 5) * 132 ;
				pos.y = -65 - (i / 5) * 132;
				
				pSlot.transform.localPosition = pos;
				pSlot.transform.localScale = new Vector3(1f, 1f, 1f);
				
				pSlot.setMercenaryData(m_pMercenaryDataManager.MercenaryList[i]);
				pSlot.onClickMercenaryListSlot = onClickMercenarySlot;
				m_pSlotList.Add( pSlot );
				
				pSlot.gameObject.SetActive(false);
			}
		}
		
		public override void close ()
		{
			base.close ();
		}
		
		private void onClickMercenarySlot(MercenaryData pMercenaryData)
		{
			// Each click forces the hint list popup open and hands it the clicked mercenary; this
			// popup is not closed here.
			PopupMercenaryCombineHintList pPopupMercenaryCombineHintList = PopupManager.instance.forcePopup (E_POPUP_TYPE.E_MERCENARY_HINT_LIST) as PopupMercenaryCombineHintList;
			
			pPopupMercenaryCombineHintList.setData (pMercenaryData);
		}
		
		public override void remove ()
		{
			base.remove ();
			
			// The manager reference is cleared even when no list was built.
			m_pMercenaryDataManager = null;
			
			if( m_pSlotList == null )
				return ;
			
			for(int i = 0; i < m_pSlotList.Count; i ++ )
				m_pSlotList[i].remove ();
			
			m_pSlotList.Clear ();
			m_pSlotList = null;
		}
	}
}
