/*
 * Shows a finger hint after 60 seconds without a screen touch. action accumulates time only while
 * the hint is hidden, and touchScreen hides it and restarts the count.
 */
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class BattleFinger : MonoBehaviour
    {
        private float m_fTouchTime;
        private bool m_bOnFinger;
        public BattleFinger()
        { 
        }
        public void onTouchFinger()
        {
            this.gameObject.SetActive(true);
            m_bOnFinger = true;            
        }
        public void touchScreen()
        {
            m_fTouchTime = 0f;
            this.gameObject.SetActive(false);
            m_bOnFinger = false;
        }
        /// <summary>
        /// Called per frame; once the hint shows, time stops accumulating until touchScreen resets
        /// it.
        /// </summary>
        public void action(float fElapsed)
        {
            if (m_bOnFinger == false)
            {
                m_fTouchTime += fElapsed;
                if (m_fTouchTime >= 60f)
                    this.onTouchFinger();
            }
        }
    }

}
