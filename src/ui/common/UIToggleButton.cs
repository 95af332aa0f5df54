/*
 * Two-state button image that shows m_OnSprite or m_OffSprite. setOn stores the state and swaps
 * the sprite. isOn only reads it, and the sprite keeps whatever it had until setOn is first
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.ui.common
{
	public class UIToggleButton : MonoBehaviour 
	{
        //멤버변수
        private bool m_bOn;
        public Image m_ButtonImage;
        public Sprite m_OnSprite;
        public Sprite m_OffSprite;

        public void setOn(bool bOn)
        {
            m_bOn = bOn;
            if (m_bOn)
            {
                m_ButtonImage.sprite = m_OnSprite;
            }
            else
            {
                m_ButtonImage.sprite = m_OffSprite;
            }
        }

        public bool isOn
        {
            get
            {
                return m_bOn;
            }
        }
	}
}
