/*
 * Shows one deck position: its mercenary portrait or an empty image, plus a success mark for
 * combinations. A click reports the stored mercenary, which may be null, together with m_JoinIndex
 * through the onClickMercenaryDeckSlot delegate. PopupMercenaryManage sets both of these in its
 * Awake.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using UnityEngine.UI;


namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryDeckSlot : MonoBehaviour 
	{
		public PopupMercenaryManage.onClickMercenaryDeckSlot onClickMercenaryDeckSlot;
		
		public Image m_EmptyImage;
		public Image m_SuccessImage;
		public Image m_CharImage;
		
		public int                       m_JoinIndex;
		
		private MercenaryData            m_pMercenaryData;
		
		public void setData(MercenaryData pMercenaryData ) 
		{
			// Clearing the success mark first means a refilled slot starts unmarked; the manage
			// popup marks slots again afterwards.
			failCombine();
			
			m_pMercenaryData = pMercenaryData;
			
			// A null mercenary shows the empty image and keeps the previous portrait sprite.
			if( pMercenaryData == null )
			{
				emptySlot();
				return ;	
			}
			
			m_EmptyImage.gameObject.SetActive (false);
			m_CharImage.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite ((E_BUDDY_MERCENARY_UNIT_SPRITE)m_pMercenaryData.index);
		}
		
		public void setSprite(int nIndex)
		{
			m_CharImage.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite ((E_BUDDY_MERCENARY_UNIT_SPRITE)nIndex);
		}
		
		public void successCombine()
		{
			m_SuccessImage.gameObject.SetActive (true);
		}
		
		public void failCombine()
		{
			m_SuccessImage.gameObject.SetActive (false);
		}
		
		public void emptySlot()
		{
			m_EmptyImage.gameObject.SetActive (true);
		}
		
		public void deemptySlot()
		{
			m_EmptyImage.gameObject.SetActive (false);
		}
		
		public void onClickMercenarySlot()
		{
			// Without an assigned delegate the click is ignored.
			if( onClickMercenaryDeckSlot != null )
				onClickMercenaryDeckSlot (m_pMercenaryData, m_JoinIndex);
		}
	}
}
