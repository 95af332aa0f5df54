/*
 * Passes one mercenary to each skill slot together with that slot's position in the array, and
 * forwards remove to every slot.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
 
namespace com.alrivex.battlecat.popup 
{
	public class PopupMercenarySkillList : MonoBehaviour 
	{
		public PopupMercenarySkillSlot[]          m_MercenarySkillSlotList;
		
		public void setData(MercenaryData pData)
		{
			for(int i = 0; i < m_MercenarySkillSlotList.Length; i ++ )
				m_MercenarySkillSlotList[i].setData (pData, i);
		}
		
		public void remove ()
		{
			for(int i = 0; i < m_MercenarySkillSlotList.Length; i ++ )
				m_MercenarySkillSlotList[i].remove ();
		}
	}
}
