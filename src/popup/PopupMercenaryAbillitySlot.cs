/*
 * Shows one combination ability as a tinted icon and a localized label. setAbillityType picks the
 * ability's table row by index. setValue stores a number, writes it into the row's text and tints
 * the icon. disable resets the value to zero and greys the icon out. Setting the type re-applies
 * the stored value, so the two calls can come in either order.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup
{
    public class PopupMercenaryAbillitySlot : MonoBehaviour
    {
        public Image m_SlotImage;

        public Text m_TfValue;

        private CombineAbilityTable m_pCombineTable;
        /// <summary>
        /// Last value shown, kept so that setAbillityType can redraw the label with a new table
        /// row.
        /// </summary>
        private float m_fValue;

        public void setAbillityType(int nIndex)
        {
            // Indexes the CombineAbility table directly, so nIndex must be a valid index in that
            // table.
            this.m_pCombineTable = DataTableManager.getInstance().dataTable.CombineAbility[nIndex];

            setValue(this.m_fValue);
        }

        public void setValue(float fValue)
        {
            this.m_fValue = fValue;

            // Without a table row the label is left as it is, but the tint is still updated.
            if (this.m_pCombineTable != null)
            {
                this.m_TfValue.text = LocalizeManager.getInstance().getText(this.m_pCombineTable.Name, new string[] { fValue.ToString()});
            }

            // Zero is passed to disable, which greys the icon and writes "0"; any other value
            // restores full white.
            if (fValue == 0.0f)
            {
                this.disable();
            }
            else
            {
                this.m_SlotImage.color = new Color(1.0f, 1.0f, 1.0f);
            }

        }

        public void disable()
        {
            this.m_fValue = 0.0f;

            // Half brightness on all three channels marks an ability that gives nothing.
            this.m_SlotImage.color = new Color(0.5f, 0.5f, 0.5f);

            if (this.m_pCombineTable != null)
            {
                this.m_TfValue.text = LocalizeManager.getInstance().getText(this.m_pCombineTable.Name, new string[] { "0" });
            }
        }

        public new void remove()
        {
            m_pCombineTable = null;
        }
    }
}
