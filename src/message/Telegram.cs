/*
 * Describes one message between units: its sender, receiver, type, dispatch time and an optional
 * string payload. Only the dispatch time can change after construction. The two small classes
 * below hold damage and position data.
 */
using UnityEngine;
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.message
{
	public class Telegram
	{
		private BaseUnit m_pSender;
		private BaseUnit m_pReceiver;

		private E_MESSAGETYPE m_eMsg;

		// time delayed a message is sent
		private float	m_dDispatchTime;

		// any additional info
		private string m_szData;

		 public Telegram(float time, BaseUnit sender, BaseUnit receiver, E_MESSAGETYPE msg, string data)
		 { 
			 m_dDispatchTime = time;

			 m_pSender = sender;
			 m_pReceiver = receiver;

			 m_eMsg = msg;
			 m_szData = data;
		 }

		public string data{ get{ return m_szData; } }
		public BaseUnit sender{ get{ return m_pSender; } }
		public BaseUnit receiver{ get{ return m_pReceiver; } }
		public E_MESSAGETYPE msg{ get{ return m_eMsg; } }
		public float dispatchTime{ get{ return m_dDispatchTime; } set{ m_dDispatchTime = value; } }


	}

	public class TGDamageData
	{
		public int damage;
	}

	public class TGMovePosition
	{
		public float fX;
		public float fY;
	}

}//end com.alrivex.battlecat.message
