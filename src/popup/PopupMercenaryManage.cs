/*
 * Runs the deck management screen. Deck slots show the joined mercenaries, and the active
 * combinations are shown one at a time by marking their slots and connector lines and writing
 * their ability text. open loads the deck and the first combination, and action moves to the next
 * combination each time a unit of elapsed time builds up. Changing the join inventory redraws the
 * screen, and picking a deck slot opens the mercenary list. Awake wires each deck slot with its
 * array index as join index.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.server;
using UnityEngine.UI;
using com.alrivex.battlecat.sound;

namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryManage : Popup 
	{
		/// <summary>
		/// Signature of the deck slot click callback: the slot's mercenary, possibly null, and its
		/// join index.
		/// </summary>
		public delegate void onClickMercenaryDeckSlot(MercenaryData pData, int nJoinIndex);
		public Text                             m_TfCombineAbility;
		public PopupMercenaryDeckSlot[]         m_DeckSlot;
		public PopupMercenaryAbillitySlotList   m_MercenaryAbillitySlotList;
		public PopupMercenaryDeckLineList       m_MercenaryDeckLineList;
		public TabButtonManager                 m_JoinInventoryButtonManager;
		public PopupMercenaryCombineHint        m_PopupMercenaryCombineHint;
		
		private MercenaryDataManager            m_pMercenaryDataManager;
		private MercenaryData                   m_pSelectData;
		private int 							m_nCombineAniIndex;
		private float                           m_fTimer;
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_MERCENARY_MANAGE;
			
			// Slot i reports join index i, so m_DeckSlot must be ordered like JoinList.
			for(int i = 0; i < m_DeckSlot.Length; i ++ )
			{
				m_DeckSlot[i].m_JoinIndex = i;
				m_DeckSlot[i].onClickMercenaryDeckSlot = onMercenaryDeckSlot;
			}

			m_MercenaryAbillitySlotList.init ();
		}
		
		public override void open ()
		{
			m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;
			
			// The deck is filled before setCombine, because setting slot data clears the success
			// marks that setCombine then draws.
			setMercenaryData ();
			setCombine ();
			m_PopupMercenaryCombineHint.setData();
			
			base.open ();
		}
		
		public void onClickChangeInventory(int nIndex)
		{
			// Only a successful inventory change rechecks combinations and redraws; a false result
			// leaves the screen as it was.
			if( m_pMercenaryDataManager.changeJoinInventory (nIndex) )
			{
				m_pMercenaryDataManager.checkCombine (false);
				setMercenaryData ();
				setCombine();
			}
		}
		
		private void setCombine()
		{
			allFailSlot ();
			m_MercenaryDeckLineList.AllFail ();
			
			// The cycling restarts from the first active combination with an empty timer.
			m_nCombineAniIndex = 0;
			m_fTimer = 0f;
			
			m_MercenaryAbillitySlotList.setAbilityData (m_pMercenaryDataManager.MercenaryCombineManager);
			
			// With no active combination, only the tip text is shown and every slot and line stays
			// unmarked.
			if( m_pMercenaryDataManager.MercenaryCombineManager.ActiveCombineList.Count == 0 )
			{
				m_TfCombineAbility.text = LocalizeManager.getInstance ().getText ("TEXT_TEAM_MANAGE_TIP");
				return ;
			}
			
			successCombineData (m_pMercenaryDataManager.MercenaryCombineManager.ActiveCombineList [m_nCombineAniIndex]);
		}
		
		private void successCombineData(MercenaryCombineData pCombineData)
		{
			// Marks from the previous combination are cleared first, so one combination is shown
			// at a time.
			allFailSlot ();
			m_MercenaryDeckLineList.AllFail ();
			
			// Types 0, 1 and 6 mark every slot. Types 2 and 4 mark the row starting at
			// CombineList[0], and types 3 and 5 mark the column starting there; e.g. 3 with type 2
			// marks slots 3, 4 and 5. Any other type marks nothing but still sets the text.
			if( pCombineData.CombineType == 0 || 
			   pCombineData.CombineType == 1 || 
			   pCombineData.CombineType == 6	    )
				allSuccessSlot ();
			else if( pCombineData.CombineType == 2 ||
			        pCombineData.CombineType == 4 )
			{
				m_MercenaryDeckLineList.HLineChangeState (pCombineData.CombineList [0], true);
				HSuccessSlot (pCombineData.CombineList [0]);
			}
			else if( pCombineData.CombineType == 3 ||
			        pCombineData.CombineType == 5 )
			{
				m_MercenaryDeckLineList.VLineChangeState (pCombineData.CombineList [0], true);
				VSuccessSlot (pCombineData.CombineList [0]);
			}
			
			m_TfCombineAbility.text = LocalizeManager.getInstance ().getText (pCombineData.CombineName, new string[]{pCombineData.RewardValue.ToString ()});
		}
		
		private void allFailSlot()
		{
			for(int i = 0; i < m_DeckSlot.Length; i ++)
			{
				m_DeckSlot [i].failCombine ();	
			}
		}
		
		private void allSuccessSlot()
		{
			for(int i = 0; i < m_DeckSlot.Length; i ++)
			{
				m_DeckSlot [i].successCombine ();	
			}
		}
		
		
		private void HSuccessSlot(int nIndex)
		{
			m_DeckSlot [nIndex].successCombine ();
			m_DeckSlot [nIndex + 1].successCombine ();
			m_DeckSlot [nIndex + 2].successCombine ();
		}
		
		/// <summary>
		/// Marks a column of slots three apart: nIndex 2 marks slots 2, 5 and 8.
		/// </summary>
		private void VSuccessSlot(int nIndex)
		{
			m_DeckSlot [nIndex].successCombine ();
			m_DeckSlot [nIndex + 3].successCombine ();
			m_DeckSlot [nIndex + 6].successCombine ();
		}
		
		public void onClickUseHint()
		{
			m_PopupMercenaryCombineHint.useHint();
		}
		
		public override void close ()
		{
			m_pSelectData = null;
			base.close ();
		}
		
		public void setData(MercenaryData pSelectData)
		{
			m_pSelectData = pSelectData;
		}
		
		public override void action (float fElapsed)
		{
			base.action (fElapsed);
			
			if( m_pMercenaryDataManager.MercenaryCombineManager.ActiveCombineList.Count == 0 )
				return ;
			
			// Subtracting one instead of resetting keeps the remainder: a timer of 1.3 advances
			// once and keeps 0.3.
			m_fTimer += fElapsed;
			if( m_fTimer < 1f )
				return ;
			
			m_fTimer--;
			m_nCombineAniIndex ++;
			
			// Past the last active combination, the index wraps to 0.
			if( m_nCombineAniIndex >= m_pMercenaryDataManager.MercenaryCombineManager.ActiveCombineList.Count )
				m_nCombineAniIndex = 0;
			
			successCombineData (m_pMercenaryDataManager.MercenaryCombineManager.ActiveCombineList [m_nCombineAniIndex]);
		}
		
		private void onMercenaryDeckSlot(MercenaryData pData, int nJoinIndex)
		{
			// Opens the mercenary list for the clicked position, passing its current mercenary as
			// the one a click there would remove.
			PopupMercenaryList pPopupMercenaryList = PopupManager.instance.forcePopup (E_POPUP_TYPE.E_MERCENARY_LIST) as PopupMercenaryList;
			pPopupMercenaryList.setData (pData, nJoinIndex);
		}
		
		private void setMercenaryData()
		{
			// The loop runs over JoinList, so m_DeckSlot needs at least as many slots as JoinList
			// has entries.
			for(int i = 0; i < m_pMercenaryDataManager.JoinList.Length; i ++ )
			{
				m_DeckSlot[i].setData (m_pMercenaryDataManager.JoinList[i]);
			}
		}
	}
}
