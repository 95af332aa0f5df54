/*
 * Shows a rotating hero speech line in a UI text. Each frame, action counts a timer down; when it
 * reaches zero, changeSpeech picks a random row of the speech table, localizes it and resets the
 * timer to ten seconds. setForceTip writes a given text and holds it for the same ten seconds.
 * While setStopTip(true) is in effect, changeSpeech returns at once, so the current text stays.
 */
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.sound;

namespace com.alrivex.battlecat.game {
	public class BattleSpeech : MonoBehaviour {
		public Text m_TFSpeech;
		public GameObject[] m_UnitList;

		private float m_fSpeechExposureTime;

		private SpeechTable[] m_pSpeechTable;

		private bool m_bForceTip;
		private bool m_bStopTip;

		private int m_nPreSpeech = -1;
		
		private float m_fAdsUpdateTime = -1.0f;

		void Awake () {
			m_pSpeechTable = DataTableManager.getInstance().dataTable.SpeechTable;
		}

		void Start () {
		}

		void Update () {
			action(Time.deltaTime);
		}

		public void setStopTip (bool bStop) {
			m_bStopTip = bStop;
		}

		public void action (float fElapsed) {
			m_fSpeechExposureTime -= fElapsed;

			m_fAdsUpdateTime -= fElapsed;

			// While tips are stopped, the timer is never reset, so changeSpeech is called again on
			// every frame until the stop flag is cleared.
			if (m_fSpeechExposureTime <= 0) {
				changeSpeech();
			}
		}

		public void setForceTip (string szTip) {
			m_TFSpeech.text = szTip;
			m_bForceTip = true;
			m_fSpeechExposureTime = 10.0f;
		}

		public void endForceTip () {
			m_bForceTip = false;
		}

		public void changeSpeech () {
			if (m_bStopTip) return;

			m_fSpeechExposureTime = 10;

			// The int overload of Random.Range excludes its upper bound, so the index is at most
			// Length - 1.
			int nIndex = Random.Range(0, m_pSpeechTable.Length);

			m_TFSpeech.text = LocalizeManager.getInstance().getText(m_pSpeechTable[nIndex].Hero_Speech);
		}
	}
}
