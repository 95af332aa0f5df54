/*
 * Represents one bottom menu tab button. selected and deselected toggle its highlight image, while
 * ableButton and disableButton toggle clicks and tint the button image white or half-grey.
 */
using UnityEngine;

namespace com.alrivex.battlecat.ui.menu
{
	public class UIBottomButton : MonoBehaviour
	{
        public E_MENU_TAB m_MenuTab;
        public UnityEngine.UI.Image m_SelectImage;
        public UnityEngine.UI.Button m_MenuButton;

        
        public void selected()
        {
            m_SelectImage.gameObject.SetActive(true);
        }

        public void deselected()
        {
            m_SelectImage.gameObject.SetActive(false);
        }

        public void ableButton()
        {
            m_MenuButton.interactable = true;
            m_MenuButton.GetComponent<UnityEngine.UI.Image>().color = new Color(1.0f, 1.0f, 1.0f);
        }

        public void disableButton()
        {
            m_MenuButton.interactable = false;
            // A 0.5 tint halves each colour channel of the button sprite, darkening it while the
            // button cannot be clicked.
            m_MenuButton.GetComponent<UnityEngine.UI.Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }
	}
}//end namespace : com.alrivex.battlecat.ui.menu
