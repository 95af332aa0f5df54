/*
 * Library popup for mercenary combinations: on open it rebinds the list and shows how many
 * combinations are open out of the total, for example "3/20", before the base open.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup
{
    public class PopupMercenaryCombineLabrary : Popup
    {
        public PopupMercenaryCombineLabraryList m_PopupMercenaryCombineLabraryList;
        public Text m_TfCount;

        void Awake()
        {
            this.PopupType = E_POPUP_TYPE.E_MERCENARY_LIBRARY;
        }

        public override void open()
        {
            this.m_PopupMercenaryCombineLabraryList.updateList();

            this.m_TfCount.text = GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.OpenCount + "/" + GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager.CombineList.Count;

            base.open();
        }
    }
}
