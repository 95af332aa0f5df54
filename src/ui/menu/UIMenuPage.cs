/*
 * Serves as a base MonoBehaviour for menu pages with virtual lifecycle hooks for subclasses; start
 * shows the page's GameObject, close hides it, and init, action and remove do nothing here.
 */
using UnityEngine;

namespace com.alrivex.battlecat.ui.menu
{
    public class UIMenuPage : MonoBehaviour
    {
        protected E_MENU_TAB m_eMenuTab = E_MENU_TAB.E_CLOSE;

        public UIMenuPage()
        {
        }

        public virtual void init()
        {
        }

        public virtual void start()
        {
            gameObject.SetActive(true);
        }

        public virtual void close()
        {
            gameObject.SetActive(false);
        }

        public virtual void action(float fElapsed)
        {
        }

        public virtual void remove()
        {
        }
    }
}
