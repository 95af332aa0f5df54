/*
 * Tracks items in an active list and a deactive list and moves them between the two; it never
 * creates items, so they enter only through addData. removeData and removeAll move items to
 * deactive, getInstance moves the first deactive item back, and remove nulls both lists, so init
 * must run before further use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.bririvex.utils
{
	public class ObjectPool<T> where T : new ()
	{
		private List<T> m_activeList;
		private List<T> m_deactiveList;


		public ObjectPool ()
		{
			m_activeList = new List<T> ();
		 	m_deactiveList = new List<T>();
		}

		public void init()
		{
			m_activeList = new List<T>();
        	m_deactiveList = new List<T>();
		}

		public void addData(T p_data)
		{
			m_activeList.Add(p_data);
		}

		public bool isInstance()
		{
			if(m_deactiveList.Count == 0)
				return false;
			else
				return true;
		}

		public List<T> getActiveList()
		{
			return m_activeList;
		}

		public List<T> getDeactiveList()
		{
			return m_deactiveList;
		}	

		public T getInstance ()
		{
			if (m_deactiveList.Count == 0) {
				// An empty deactive list yields default(T), which is null for reference types.
				return default(T);
			}
			
	    	T obj = m_deactiveList[0];
			m_deactiveList.Remove(obj);

			m_activeList.Add(obj);
			return obj;
		}
		
		public void removeData ( T p_data )
		{
			m_activeList.Remove (p_data);
			
			// Guards against adding the same item twice when it is removed repeatedly.
			if (!m_deactiveList.Contains(p_data))
				m_deactiveList.Add (p_data);

		}
		
		public void removeAll ()
		{		
			while (m_activeList.Count != 0) {
				T t = m_activeList [0];
				
				if (!m_deactiveList.Contains(t))
					m_deactiveList.Add(t);
				
				m_activeList.Remove (t);
            }
		}
		
		public void remove ()
		{
			m_activeList.Clear ();
			m_activeList = null;
			
			m_deactiveList.Clear ();
			m_deactiveList = null;
		}
		
		public void resetActiveList ()
		{
			// Items in the old list are dropped without being moved to deactive.
			m_activeList = new List<T>();
		}
	}
}
