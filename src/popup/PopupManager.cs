/*
 * Singleton that shows popups one at a time. Requests go into two parallel lists, one of types and
 * one of data, which must stay index-aligned. openPopup takes an entry, fetches the instance from
 * PopupCreator, passes the data, opens it and subscribes to its close event. When that popup
 * closes, onClosePopupComplete clears the current slot and opens the head of the queue, so
 * requests drain in order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.alrivex.battlecat.popup
{
	public class PopupManager : MonoBehaviour
	{
		public static PopupManager instance;

		public Transform m_Parent;
		public PopupCreator m_Creator;

		private List<E_POPUP_TYPE>	m_pPopupList;
		private List<PopupData>		m_pPopupDataList;

		private Popup				m_pCurrentPopup;

		public bool isOpenPopup{get{return m_pCurrentPopup!=null;}}
		public Popup getCurrentPopup{get{return m_pCurrentPopup;}}

		void Awake()
		{
			// A second manager returns here without init, leaving its lists null; only the first
			// one becomes instance.
			if( instance != null)
			{
				return;
			}

			instance = this;

			init();
		}

		public void init()
		{
			if( m_pPopupList == null)
				m_pPopupList = new List<E_POPUP_TYPE>();
			if( m_pPopupDataList == null)
				m_pPopupDataList = new List<PopupData>();

			m_Creator.init();
		}

		public void addPopup(E_POPUP_TYPE eType, PopupData pPopupData = null)
		{
			m_pPopupList.Add(eType);
			m_pPopupDataList.Add(pPopupData);

			if( m_pCurrentPopup == null)
				openPopup();
		}

		public void addPopupInsert(E_POPUP_TYPE eType, PopupData pPopupData = null, int nInsert = 0)
		{
			m_pPopupList.Insert(nInsert, eType);
			m_pPopupDataList.Insert(nInsert, pPopupData);

			if( m_pCurrentPopup == null)
				openPopup();
		}

		/// <summary>
		/// Requeues the interrupted popup at index 0 with its data, so it reopens first after the
		/// forced one closes. The forced popup is opened without setData and is not reparented
		/// under m_Parent.
		/// </summary>
		public Popup forcePopup(E_POPUP_TYPE eType)
		{
			if( m_pCurrentPopup != null)
			{
				m_pPopupList.Insert(0, m_pCurrentPopup.PopupType);
				m_pPopupDataList.Insert(0, m_pCurrentPopup.popupData);
				
				m_pCurrentPopup.onCloseEvent -= onClosePopupComplete;
				m_pCurrentPopup.gameObject.SetActive(false);
			}
			
			m_pCurrentPopup = m_Creator.getPopup(eType);
			m_pCurrentPopup.open();
			m_pCurrentPopup.onCloseEvent += onClosePopupComplete;
			return m_pCurrentPopup;
		}

		public bool isAddPopup(E_POPUP_TYPE eType)
		{
			if( m_pCurrentPopup != null && m_pCurrentPopup.PopupType == eType)
				return true;

			for( int i =0; i < m_pPopupList.Count; i++)
			{
				if( m_pPopupList[i] == eType)
					return true;
			}

			return false;
		}

		/// <summary>
		/// The popup is not tracked as current and not subscribed, so closing it does not advance
		/// the queue.
		/// </summary>
		public Popup forceUpPopup(E_POPUP_TYPE eType)
		{
			Popup pPopup = m_Creator.getPopup(eType);
			pPopup.open();

			return pPopup;
		}

		public void openPopup()
		{
			openPopup(0);
		}

		public void openPopup(int nIndex)
		{
			if( m_pCurrentPopup != null)
				return;

			if( m_pPopupList.Count <= nIndex)
				return;
			
			m_pCurrentPopup = m_Creator.getPopup(m_pPopupList[nIndex]);
			m_pCurrentPopup.setData(m_pPopupDataList[nIndex]);
			m_pCurrentPopup.open();
			m_pCurrentPopup.onCloseEvent += onClosePopupComplete;

			if( m_Parent != null)
				m_pCurrentPopup.gameObject.transform.SetParent(m_Parent);

			// Removing after open keeps the two lists aligned by index; the entry is consumed
			// whether or not it was at the head.
			m_pPopupList.RemoveAt(nIndex);
			m_pPopupDataList.RemoveAt(nIndex);
		}


		public void onClosePopupComplete()
		{
			if( m_pCurrentPopup != null)
			{
				m_pCurrentPopup.onCloseEvent -= onClosePopupComplete;
				m_pCurrentPopup = null;
			}

			openPopup(0);
		}

		public void openPopup(E_POPUP_TYPE eType)
		{
			int nIndex = getPopupIndex(eType);
			if( nIndex == -1)
				return;

			openPopup(nIndex);
		}

		public int getPopupIndex(E_POPUP_TYPE eType)
		{
			int nIndex = -1;
			for( int i = 0; i < m_pPopupList.Count; i++)
			{
			}

			return nIndex;
		}

		public void action(float fElapsed)
		{
			if( m_pCurrentPopup == null)
				return;

			m_pCurrentPopup.action(fElapsed);
		}

		public void removePopup()
		{
			removeCurrentPopup();
		}
		
		public void removeCurrentPopup()
		{
			if( m_pCurrentPopup == null)
				return;
			
			// Unsubscribing before close stops the close event from calling onClosePopupComplete;
			// this method then opens the next entry itself.
			m_pCurrentPopup.onCloseEvent -= onClosePopupComplete;
			m_pCurrentPopup.close();
			m_pCurrentPopup = null;

			openPopup(0);
		}
		
		public void removePopup(E_POPUP_TYPE eType)
		{
			// Drops only the first queued entry of this type and releases its data; a popup
			// already on screen is left alone.
			int nIndex = m_pPopupList.IndexOf(eType);
			if( nIndex >= 0)
			{
				m_pPopupList.RemoveAt(nIndex);
				if( m_pPopupDataList[nIndex] != null)
					m_pPopupDataList[nIndex].remove();
				m_pPopupDataList.RemoveAt(nIndex);
			}
		}

		public void removePopupAll()
		{
			if( m_pCurrentPopup != null)
			{
				m_pCurrentPopup.close();
				m_pCurrentPopup = null;
			}

			m_pPopupList.Clear();
			m_pPopupDataList.Clear();
		}

		public void remove()
		{
			// After this the lists are null; init creates new ones before the manager can queue
			// again.
			m_pPopupList.Clear();
			m_pPopupList = null;
			m_pPopupDataList.Clear();
			m_pPopupDataList = null;
			m_Creator.remove();
			instance = null;
		}
	}
}
