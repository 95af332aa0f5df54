/*
 * Marks one deck connector line as made or not by showing or hiding its m_Success image.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryDeckLine : MonoBehaviour 
	{
		public Image m_Success;
		
		public void success()
		{
			m_Success.gameObject.SetActive(true);
		}
		
		public void fail()
		{
			m_Success.gameObject.SetActive(false);
		}
	}
}
