/*
 * Plays a one-second boss warning in which two line images scroll in opposite directions and wrap
 * around. After a second of accumulated time the whole object deactivates itself. startEffect
 * resets positions and the timer and activates the object. action must be fed the frame time by
 * its owner and does nothing until startEffect has run.
 */
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui
{
	public class UIBossWarning : MonoBehaviour
	{
        public Image m_TopLine;
        public Image m_BottomLine;
        public Text m_TfWarning;

        private float m_fAniTimer;
        private int m_nRepeatCount;
        private bool m_bStart;

        private void Awake()
        {

        }

        public void startEffect()
        {
            // The top line starts at x = 360 and the bottom line at x = -360. Each then moves 360
            // units per second toward the other side.
            m_TopLine.rectTransform.localPosition = new Vector3(360,320);
            m_BottomLine.rectTransform.localPosition = new Vector3(-360, 20);

            m_fAniTimer = 0;
            m_nRepeatCount = 0;

            m_TfWarning.gameObject.SetActive(true);

            gameObject.SetActive(true);

            m_bStart = true;
        }

        public void endEffect()
        {
            gameObject.SetActive(false);
            m_bStart = false;
        }

        public void action(float fElapsed)
        {
            if (!m_bStart)
                return;


            topLineMotion(fElapsed);
            bottomLineMotion(fElapsed);
            textMotion(fElapsed);
        }

        private void topLineMotion(float fElapsed)
        {
            Vector3 vPos = m_TopLine.rectTransform.localPosition;
            // Moves left at 360 units per second and wraps by 720 once it reaches -360, for
            // example -365 becomes 355, so it loops over a 720-unit span.
            vPos.x -= 360 * fElapsed;

            if (vPos.x <= -360)
            {
                vPos.x += 720;
            }

            m_TopLine.rectTransform.localPosition = vPos;
        }

        private void bottomLineMotion(float fElapsed)
        {
            Vector3 vPos = m_BottomLine.rectTransform.localPosition;
            vPos.x += 360 * fElapsed;

            if (vPos.x >= 360)
            {
                vPos.x -= 720;
            }

            m_BottomLine.rectTransform.localPosition = vPos;
        }

        /// <summary>
        /// The timer only ends the effect: once 1.0 second of elapsed time has accumulated,
        /// endEffect hides the object and clears m_bStart. In that second the top line travels from
        /// 360 to about 0, so it does not wrap during one run.
        /// </summary>
        private void textMotion(float fElapsed)
        {
            m_fAniTimer += fElapsed;

            if (m_fAniTimer >= 1.0f)
            {
                endEffect();
            }
        }
	}
}
