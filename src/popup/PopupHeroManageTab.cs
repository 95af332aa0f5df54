/*
 * A tab button for one hero category that can be drawn locked or unlocked and can show a hero
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
    public class PopupHeroManageTab : TabButton 
    {
        public Image m_HeroImage;
        public Image m_NotImage;

        public void disable()
        {
            m_Highlight.gameObject.SetActive(false);
            m_NotImage.gameObject.SetActive(true);
        }
        
        public void able()
        {
            // Unlike disable, which also turns the highlight off, able only hides the lock overlay
            // and leaves the highlight as it is.
            m_NotImage.gameObject.SetActive(false);
        }

        public void setHeroImage(Sprite pSprite)
        {
            m_HeroImage.sprite = pSprite;
        }
    }
}
