/*
 * Builds a vertical scrolling list of shop slots from a list of ShopData and passes activation,
 * per-frame action and teardown on to every slot. The list is built only once; remove destroys the
 * slots and clears the list so setList can build it again.
 */
using UnityEngine;
using System.Collections.Generic;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;


namespace com.alrivex.battlecat.ui.menu
{
	public class UIShopList : MonoBehaviour
	{
		public RectTransform m_RectTransform;

		// 슬롯 리스트.
		private List<UIShopSlot> m_pSlotList = null;

		// Use this for initialization
		void Awake () {
		}

		// 셋팅한다.
		public void setList( List<ShopData> pList )
		{
			if( m_pSlotList != null )
			{
				// A second call is ignored until remove has cleared the list.
				return;
			}

			// 리스트를 정리한다.
			m_pSlotList = new List<UIShopSlot>();
			Vector2 vSize = m_RectTransform.sizeDelta;
			// Each slot takes 120 units plus 30 of padding, so 3 items give a height of 390.
			vSize.y = ( pList.Count * 120.0f ) + 30.0f;
			m_RectTransform.sizeDelta = vSize;

			// 리스트를 만든다.
			for( int i = 0; i < pList.Count ; ++i )
			{
				UIShopSlot pSlot = GameObject.Instantiate(Resources.Load<UIShopSlot>("Prefabs/ui/menu/shop/ShopSlot")) as UIShopSlot;
				pSlot.transform.SetParent( m_RectTransform );
				Vector3 vPos = pSlot.transform.localPosition;
				vPos.x = 0.0f;
				// Slot i is centered at -60 - 120i, so slots sit at -60, -180 and -300 for three
				// items.
				vPos.y = -60.0f - ( i * 120.0f );
				pSlot.transform.localPosition = vPos;
				pSlot.transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f );
				pSlot.setData( pList[i] );
				m_pSlotList.Add( pSlot );
			}
		}

		// 리스트를 액티브 시킨다.
		public void active()
		{
			// 포지션 초기화
			Vector2 vPos = m_RectTransform.localPosition;
			// Setting y to 0 scrolls the list back to its top each time it is shown.
			vPos.y = 0.0f;
			m_RectTransform.localPosition = vPos;
			
			// 액티브 시킨다.
			this.gameObject.SetActive(true);

			// 리스트에 있는 모든 슬롯을 업데이트 시킨다.
			for( int i = 0; i < m_pSlotList.Count ; ++i )
			{
				m_pSlotList[i].updateData();
			}
		}

		// 액션 호출.
		public void action( float fElapsed )
		{
			for( int i = 0; i < m_pSlotList.Count ; ++i )
			{
				m_pSlotList[i].action( fElapsed );
			}
		}

		public void deactive()
		{
			this.gameObject.SetActive(false);
		}

		// 소멸자.
		public void remove()
		{
			if( m_pSlotList == null )
			{
				return;
			}

			for( int i = 0; i < m_pSlotList.Count ; ++i )
			{
				m_pSlotList[i].remove();
			}
			// 파괴.
			m_pSlotList = null;
		}
	}
}
