/*
 * Holds the connector lines of the deck grid, with two lines for each row and two for each column,
 * and switches each pair on or off. Rows are addressed by their first slot index 0, 3 or 6 and
 * columns by 0, 1 or 2; PopupMercenaryManage passes CombineList[0] as that index.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryDeckLineList : MonoBehaviour 
	{
		public PopupMercenaryDeckLine[] HLine1;
		public PopupMercenaryDeckLine[] HLine2;
		public PopupMercenaryDeckLine[] HLine3;
		
		public PopupMercenaryDeckLine[] VLine1;
		public PopupMercenaryDeckLine[] VLine2;
		public PopupMercenaryDeckLine[] VLine3;
		
		/// <summary>
		/// Turns off all six line pairs by calling each method once with every index it accepts.
		/// </summary>
		public void AllFail()
		{
			HLineChangeState(0, false);
			HLineChangeState(3, false);
			HLineChangeState(6, false);
			VLineChangeState(0, false);
			VLineChangeState(1, false);
			VLineChangeState(2, false);
		}
		
		public void HLineChangeState(int nIndex, bool bSuccess)
		{
			// Only 0, 3 and 6 select an array, and each selected array needs at least two lines.
			PopupMercenaryDeckLine[] pDeckLine = null;
			if( nIndex == 0 )
			{
				pDeckLine = HLine1;	
			}
			else if( nIndex == 3 )
			{
				pDeckLine = HLine2;
			}
			else if( nIndex == 6 )
			{
				pDeckLine = HLine3;
			}
			
			if( bSuccess == true )
			{
				pDeckLine [0].success ();
				pDeckLine [1].success ();
			}
			else
			{
				pDeckLine [0].fail();
				pDeckLine [1].fail();
			}
		}
		
		public void VLineChangeState(int nIndex, bool bSuccess)
		{
			PopupMercenaryDeckLine[] pDeckLine = null;
			if( nIndex == 0 )
			{
				pDeckLine = VLine1;	
			}
			else if( nIndex == 1 )
			{
				pDeckLine = VLine2;
			}
			else if( nIndex == 2 )
			{
				pDeckLine = VLine3;
			}
			
			if( bSuccess == true )
			{
				pDeckLine [0].success ();
				pDeckLine [1].success ();
			}
			else
			{
				pDeckLine [0].fail();
				pDeckLine [1].fail();
			}
		}
	}
}
