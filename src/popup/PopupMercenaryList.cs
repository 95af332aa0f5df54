/*
 * Lets the player pick a mercenary for one deck position. setData records the position and its
 * current occupant and refreshes a grid of slot views, which is built once from MercenaryList and
 * then reused. Clicking a slot either removes the occupant or places the clicked mercenary, then
 * rechecks combinations, saves and closes. setData must run first, since createList reads the data
 * manager that setData stores.
 */
using UnityEngine;
using System;
using com.alrivex.battlecat.data;
using System.Collections.Generic;
 
namespace com.alrivex.battlecat.popup 
{
	public class PopupMercenaryList : Popup 
	{
		public delegate void onClickMercenaryListSlot(MercenaryData pData);
		
		public RectTransform m_RectTransform;
		
		private List<PopupMercenarySlot> m_pSlotList;
		
		private MercenaryDataManager m_pMercenaryDataManager;
		private MercenaryData        m_pSelectData;
		private int                  m_nJoinIndex;
		
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_MERCENARY_LIST;
		}
		
		public override void open ()
		{
			base.open ();
		}
		
		/// <summary>
		/// nJoinIndex is the deck position that a click replaces; pSelectData is the mercenary
		/// already in it, which a click on its own slot removes.
		/// </summary>
		public void setData(MercenaryData pSelectData, int nJoinIndex)
		{
			m_nJoinIndex = nJoinIndex;
			m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;
			m_pSelectData = pSelectData;
			updateList();
		}
		
		private void updateList()
		{
			if( m_pSlotList == null )
				createList();
			
			int nCount = 0;
			
			for(int i = 0; i < m_pSlotList.Count; i ++ )
			{
				// Level 0 fighters are hidden. The content height reaches the slot of the last
				// owned fighter, since slots keep their full list position.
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
				
				// The occupant is matched by reference, so only its own slot gets the selection
				// mark.
				if( m_pSelectData == m_pSlotList[i].getData() )
					m_pSlotList[i].selectMercenary();
			}
			
			// Five slots per row, 132 units each. For example, 7 slots up to the last owned
			// fighter give 2 rows, a height of 264.
			nCount = (int)Math.Ceiling( nCount / 5d );
			
			Vector2 size = m_RectTransform.sizeDelta;
			
			size.y = nCount * 132;
			
			m_RectTransform.sizeDelta = size;
		}
		
		private void createList()
		{
			m_pSlotList = new List<PopupMercenarySlot>();
			
			// Slots are laid out five to a row, 132 units apart, starting at x -264 and y -65;
			// e.g. index 7 lands at x 0, y -197.
			for(int i = 0; i < m_pMercenaryDataManager.MercenaryList.Count; i ++ )
			{
				PopupMercenarySlot pSlot = GameObject.Instantiate<PopupMercenarySlot> (Resources.Load<PopupMercenarySlot>("Prefabs/popup/mercenarymgr/MercenarySlot"));
				pSlot.transform.SetParent (m_RectTransform);
				
				Vector3 pos = pSlot.transform.localPosition;
				
				pos.x = -132 * 2 + (i % 5) * 132 ;
				pos.y = -65 - (i / 5) * 132;
				
				pSlot.transform.localPosition = pos;
				pSlot.transform.localScale = new Vector3(1f, 1f, 1f);
				
				pSlot.setMercenaryData(m_pMercenaryDataManager.MercenaryList[i]);
				pSlot.onClickMercenaryListSlot = onClickMercenarySlot;
				m_pSlotList.Add( pSlot );
				
				// Every slot starts hidden until updateList shows or hides it by level.
				pSlot.gameObject.SetActive(false);
			}
		}
		
		public override void close ()
		{
			m_pSelectData = null;
			
			base.close ();
		}
		
		private void onClickMercenarySlot(MercenaryData pMercenaryData)
		{
			// Clicking the mercenary already in this position removes it from the deck instead of
			// placing it again.
			if( pMercenaryData == m_pSelectData )
			{
				m_pMercenaryDataManager.removeJoinData (pMercenaryData);
			}
			else
			{
				m_pMercenaryDataManager.changeJoinMercenaryData (pMercenaryData, m_nJoinIndex);
			}
			
			// Combinations are rechecked and saved after either change, before the popup closes.
			m_pMercenaryDataManager.checkCombine (true);
			m_pMercenaryDataManager.saveMercenaryData ();
			
			close ();
		}
		
		public override void remove ()
		{
			base.remove ();
			
			// When no list was built, remove returns before clearing the data manager reference.
			if( m_pSlotList == null )
				return ;
			
			m_pMercenaryDataManager = null;
			
			for(int i = 0; i < m_pSlotList.Count; i ++ )
				m_pSlotList[i].remove ();
			
			m_pSlotList.Clear ();
			m_pSlotList = null;
		}
	}
}
