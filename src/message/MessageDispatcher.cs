using UnityEngine;
using System.Collections;
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.message
{
	/// <summary>
	/// Hands each message, as a Telegram, to onMessageHandler: at once when the delay is 0,
	/// otherwise after that many seconds of game time.
	/// </summary>
	public class MessageDispatcher
	{
		private static MessageDispatcher m_pInstance = null;

		/// <summary>
		/// A field, not an event: GameScene adds its handler and clears it with null on leaving.
		/// </summary>
		public messageHandler onMessageHandler = null;

		/// <summary>
		/// Nothing in the game ticks the dispatcher, so delayed telegrams wait in a coroutine on
		/// this hidden object, made at the first delayed message.
		/// </summary>
		private DelayRunner m_pDelayRunner = null;

		private class DelayRunner : MonoBehaviour { }

		public static MessageDispatcher getInstance()
		{
			if (m_pInstance == null)
			{
				m_pInstance = new MessageDispatcher();
			}

			return m_pInstance;
		}

		public void dispatchMessage(BaseUnit pSender, BaseUnit pReceiver, E_MESSAGETYPE eMsg, float fDelay = 0, string szData = null)
		{
			Telegram pTelegram = new Telegram(Time.time + fDelay, pSender, pReceiver, eMsg, szData);

			if (fDelay <= 0)
			{
				discharge(pTelegram);
				return;
			}

			if (m_pDelayRunner == null)
			{
				GameObject pObject = new GameObject("MessageDispatcher");
				Object.DontDestroyOnLoad(pObject);
				m_pDelayRunner = pObject.AddComponent<DelayRunner>();
			}
			m_pDelayRunner.StartCoroutine(dispatchDelayedMessage(pTelegram, fDelay));
		}

		IEnumerator dispatchDelayedMessage(Telegram pTelegram, float fDelay)
		{
			yield return new WaitForSeconds(fDelay);
			discharge(pTelegram);
		}

		void discharge(Telegram pTelegram)
		{
			if (onMessageHandler != null)
			{
				onMessageHandler(pTelegram);
			}
		}
	}
}
