/*
 * Selectable check button. select and deselect show or hide the on image and the check image
 * together. A click only forwards to the onClickCheckButton delegate when one is set, so the owner
 * decides when to select.
 */
namespace com.alrivex.battlecat.ui
{
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;

    public class UICheckButton : MonoBehaviour
    {
        public onClickCheckButton onClickCheckButton;
        private bool m_bSelect;
        public Image m_OnImage;
        public Image m_CheckImage;

        public void deselect()
        {
            this.m_bSelect = false;
            this.m_OnImage.gameObject.SetActive(false);
            this.m_CheckImage.gameObject.SetActive(false);
        }

        public void onClick()
        {
            if (this.onClickCheckButton != null)
            {
                this.onClickCheckButton();
            }
        }

        public void select()
        {
            this.m_bSelect = true;
            this.m_OnImage.gameObject.SetActive(true);
            this.m_CheckImage.gameObject.SetActive(true);
        }

        public bool isSelected =>
            this.m_bSelect;
    }
}
