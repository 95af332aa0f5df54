/*
 * Fills one combination entry from MercenaryCombineData: the buff sprite, the buff value with a
 * percent sign, the localized name, and three unit portraits read from CombineList elements 1 to
 * 3. m_bLoad makes setData run only once; later calls do nothing until remove clears the flag.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using UnityEngine.UI;
 
namespace com.alrivex.battlecat.popup 
{
	public class PopupMercenaryComblineLibraryInfo : MonoBehaviour 
	{
		public Image  m_BuffImage;
		public Text   m_TfBuff;
		
		public Text   m_TfName;
		public Image  m_CharImage01;
		public Image  m_CharImage02;
		public Image  m_CharImage03;
		
		private bool  m_bLoad;
		
		public void setData(MercenaryCombineData pCombineData)
		{
			if( m_bLoad )
				return ;
			
			m_BuffImage.sprite = SpriteManager.instance.getCombineBuffSprite ((E_COMBINE_BUFF_SPRITE)pCombineData.RewardType);
			// A RewardValue of 15 shows as "15%".
			m_TfBuff.text = pCombineData.RewardValue.ToString () + "%";
			
			m_TfName.text 		= LocalizeManager.getInstance().getText (pCombineData.Name);
			m_CharImage01.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite ((E_BUDDY_MERCENARY_UNIT_SPRITE)pCombineData.CombineList[1]);
			m_CharImage02.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite ((E_BUDDY_MERCENARY_UNIT_SPRITE)pCombineData.CombineList[2]);
			m_CharImage03.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite ((E_BUDDY_MERCENARY_UNIT_SPRITE)pCombineData.CombineList[3]);
			
			m_bLoad = true;
		}
		
		public void remove ()
		{
			m_bLoad = false;
		}
	}
}
