/*
 * One library row: a closed combination shows a placeholder text, and an open one shows its
 * details panel and opens the info popup when clicked.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup
{
    public class PopupMercenaryCombineLabrarySlot : MonoBehaviour
    {
        public Text m_TfDesc;

        public PopupMercenaryComblineLibraryInfo m_PopupMercenaryComblineLibraryInfo;

        MercenaryCombineData m_pCombineData;

        void Awake()
        {
            // Placeholder shown until setData finds the combination open.
            m_TfDesc.text = "??????";
        }

        public void setData(MercenaryCombineData pCombineData)
        {
            this.m_pCombineData = pCombineData;

            // Open combinations replace the placeholder with the details panel and pass it the
            // data; closed ones show the placeholder again and hide the panel.
            if (this.m_pCombineData.isOpen)
            {
                this.m_TfDesc.gameObject.SetActive(false);
                this.m_PopupMercenaryComblineLibraryInfo.gameObject.SetActive(true);
                this.m_PopupMercenaryComblineLibraryInfo.setData(pCombineData);
            }
            else
            {
                this.m_TfDesc.gameObject.SetActive(true);
                this.m_PopupMercenaryComblineLibraryInfo.gameObject.SetActive(false);
            }
        }

        public void onClickSlot()
        {
            // Clicks on combinations that are not open are ignored.
            if (!this.m_pCombineData.isOpen)
                return;

            var pPopupMercenaryCombineInfo = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_COMBINE_INFO) as PopupMercenaryCombineInfo;

            pPopupMercenaryCombineInfo.setData(m_pCombineData);
        }
    }
}
