/*
 * Shows the result of a finished mercenary combination. setData fills the name, buff icon and
 * ability text from a CombineSuccessPopupData, and for two combine types it loads three deck
 * slots. Each action call then switches every slot between two effects, and close grants one cash
 * and saves. setData also resets the effect timer that action advances.
 */
using UnityEngine;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;
using UnityEngine.UI;
 
namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryCombineSuccess : Popup 
	{
		public PopupMercenaryCombineSlot[] m_DeckSlot;
		
		public Text           m_TfName;
		public Text           m_TfAbilityValue;
		
		public Image          m_BuffImage;
		
		private MercenaryCombineData m_pCombineData;
		private float                m_fEffectTimer;
		void Awake()
		{
			PopupType = E_POPUP_TYPE.E_COMBINE_SUCCESS;
		}
		
		public override void setData(PopupData pPopupData)
		{
			m_pPopupData = pPopupData;
			
			CombineSuccessPopupData pData = pPopupData as CombineSuccessPopupData;
			
			// A popup data of another type, or one without combine data, leaves every field
			// unchanged, including the previous m_pCombineData.
			if( pData == null || pData.mercenaryCombineData == null )
				return ;
			
			m_pCombineData = pData.mercenaryCombineData;
			
			if( m_pCombineData == null )
				return ;
			
			// Clears the combination's isNew flag once it has been shown.
			m_pCombineData.isNew = false;
			
			m_TfName.text = LocalizeManager.getInstance ().getText (m_pCombineData.Name);
			CombineAbilityTable pAbilityTable = DataTableManager.getInstance ().dataTable.CombineAbility[pData.mercenaryCombineData.RewardType];
			m_BuffImage.sprite = SpriteManager.instance.getCombineBuffSprite ((E_COMBINE_BUFF_SPRITE)m_pCombineData.RewardType);
			m_TfAbilityValue.text = LocalizeManager.getInstance ().getText (m_pCombineData.CombineName, new string[]{m_pCombineData.RewardValue.ToString ()});
			
			// Only combine types 4 and 5 fill the three deck slots; other types leave the slots as
			// they were.
			if( m_pCombineData.CombineType == 4 )
				HSuccessSlot(m_pCombineData.CombineList[0]);
			else if( m_pCombineData.CombineType == 5 )
				VSuccessSlot(m_pCombineData.CombineList[0]);
				
			m_fEffectTimer = 0f;
		}
		
		public override void close()
		{
			base.close ();
			
			m_pCombineData = null;
			
			m_pPopupData = null;
			// Every close adds one cash, plays the cash effect and saves the base data, whether or
			// not setData found combine data.
			GameDataManager.getInstance ().Cash ++;
			GameEffectManager.instance.getUICashEffectForShop (new Vector3 (82f, -202f), 1);
			LocalServer.getInstance ().saveBaseData ();
		}
		
		/// <summary>
		/// Loads three consecutive join-list entries, e.g. nIndex 3 gives entries 3, 4 and 5, so
		/// nIndex + 2 must be inside JoinList.
		/// </summary>
		private void HSuccessSlot(int nIndex)
		{
			m_DeckSlot [0].setData (GameDataManager.getInstance ().mercenaryDataManager.JoinList[nIndex]);
			m_DeckSlot [1].setData (GameDataManager.getInstance ().mercenaryDataManager.JoinList[nIndex+1]);
			m_DeckSlot [2].setData (GameDataManager.getInstance ().mercenaryDataManager.JoinList[nIndex+2]);
		}
		
		/// <summary>
		/// Loads entries three apart, e.g. nIndex 1 gives 1, 4 and 7, so nIndex + 6 must be inside
		/// JoinList.
		/// </summary>
		private void VSuccessSlot(int nIndex)
		{
			m_DeckSlot [0].setData (GameDataManager.getInstance ().mercenaryDataManager.JoinList[nIndex]);
			m_DeckSlot [1].setData (GameDataManager.getInstance ().mercenaryDataManager.JoinList[nIndex+3]);
			m_DeckSlot [2].setData (GameDataManager.getInstance ().mercenaryDataManager.JoinList[nIndex+6]);
		}
		
		public override void action (float fElapsed)
		{
			base.action (fElapsed);
			
			// The timer runs at twice the elapsed rate, so the index flips every half unit of
			// elapsed time: a total of 0.6 gives 1.2, index 1 and Effect02; a total of 1.1 gives
			// 2.2, index 0 and Effect01.
			m_fEffectTimer += fElapsed * 2f;
			
			int nIndex = (int)( m_fEffectTimer % 2f );
			
			for( int i = 0; i < m_DeckSlot.Length; i ++ )
			{
				if( nIndex == 0 )
				{
					m_DeckSlot[i].Effect01 ();	
				}	
				else
				{
					m_DeckSlot[i].Effect02 ();	
				}
			}
		}	
		
	}
}
