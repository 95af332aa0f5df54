/*
 * One cell in the combination hint grid; it holds a combination and, when clicked, passes it to
 * whatever callback the owning list assigned.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.popup
{
    public class PopupMercenaryCombineHintSlot : MonoBehaviour
    {
        public onSelectCombineHintSlot onSelectCombineHintSlot;

        MercenaryCombineData m_pMercenaryCombineData;

        public void setCombineData(MercenaryCombineData pMercenaryCombineData)
        {
            this.m_pMercenaryCombineData = pMercenaryCombineData;
        }

        public void onClickSlot()
        {
            // A click with no callback assigned does nothing.
            if (onSelectCombineHintSlot != null)
            {
                onSelectCombineHintSlot(m_pMercenaryCombineData);
            }
        }

        /// <summary>
        /// Drops the callback and data before destroying the object.
        /// </summary>
        public new void remove()
        {
            onSelectCombineHintSlot = null;
            m_pMercenaryCombineData = null;
            Destroy(this.gameObject);
        }
    }
}
