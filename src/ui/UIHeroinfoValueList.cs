/*
 * Routes hero info rows by index to a fixed array of value slots assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.ui
{
	public class UIHeroinfoValueList : MonoBehaviour
	{
        public UIHeroInfoValueSlot[] m_HeroInfoSlotList;
     
        
        private void Awake()
        {

        }

        /// <summary>
        /// nIndex must lie within m_HeroInfoSlotList; an out-of-range index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void setName( int nIndex , string szName )
        {
            m_HeroInfoSlotList[nIndex].setName(szName);
        }

        public void setData( int nIndex, string szValue )
        {
            m_HeroInfoSlotList[nIndex].setValue(szValue);
        }
	}
}//end namespace : com.alrivex.battlecat.ui
