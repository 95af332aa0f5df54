/*
 * Popup that lists, in a grid, the mercenary combinations involving a chosen mercenary. setData
 * asks the combine manager for those combinations and lays them out. Slot objects are kept between
 * updates and reused, and extra ones are only hidden. Clicking a slot marks that combination open,
 * closes every popup, opens the combination info popup and saves the combine data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;

namespace com.alrivex.battlecat.popup
{
    public class PopupMercenaryCombineHintList : Popup
    {
        public RectTransform m_RectTransform;

        /// <summary>
        /// Pool of created slots; it grows as needed and is destroyed only in remove.
        /// </summary>
        private List<PopupMercenaryCombineHintSlot> m_pSlotList = null;

        private MercenaryCombineManager m_pMercenaryCombineManager = null;

        private List<MercenaryCombineData> m_pCombineDataList = null;

        void Awake()
        {
            this.PopupType = E_POPUP_TYPE.E_MERCENARY_HINT_LIST;
        }

        public override void open()
        {
            base.open();
        }

        public void setData(MercenaryData pSelectData)
        {
            this.m_pMercenaryCombineManager = GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager;
            this.m_pCombineDataList = this.m_pMercenaryCombineManager.getCombinationListWithMercenaryData(pSelectData);

            this.updateList();
        }

        private void updateList()
        {
            if (this.m_pSlotList == null)
            {
                m_pSlotList = new List<PopupMercenaryCombineHintSlot>();
            }
            else
            {
                for (int i = 0; i < m_pSlotList.Count; i++)
                {
                    m_pSlotList[i].gameObject.SetActive(false);
                }
            }

            PopupMercenaryCombineHintSlot pSlot = null;

            // Reuses existing slots by index and creates new ones only past the end of the pool.
            for (int i = 0; i < m_pCombineDataList.Count; i++)
            {
                if (m_pSlotList.Count <= i)
                {
                    pSlot = this.createList();
                }
                else
                {
                    pSlot = m_pSlotList[i];
                }

                Vector3 pVec = pSlot.transform.localPosition;
                // Five columns 132 units apart; for example i = 7 gives x = -264 + 2 * 132 = 0 and
                // y = -56 - 1 * 132 = -188.
                pVec.x = -264 + (i % 5) * 132;
                pVec.y = -56 - (i / 5) * 132;
                pSlot.transform.localPosition = pVec;

                pSlot.setCombineData(m_pCombineDataList[i]);
                // Reassigned on every update, so reused slots always call back into this popup.
                pSlot.onSelectCombineHintSlot = onClickCombineSlot;
                pSlot.gameObject.SetActive(true);
            }

            int nSlotCount = m_pCombineDataList.Count;
            // Rounds up to whole rows, so 7 combinations give 2 rows and a content height of 264.
            nSlotCount = (int)Math.Ceiling((double)nSlotCount / 5);
            Vector2 pSizeVector = this.m_RectTransform.sizeDelta;
            pSizeVector.y = nSlotCount * 132;
            m_RectTransform.sizeDelta = pSizeVector;
        }

        private PopupMercenaryCombineHintSlot createList()
        {
            PopupMercenaryCombineHintSlot pSlot = Instantiate(Resources.Load<PopupMercenaryCombineHintSlot>("Prefabs/popup/mercenarymgr/CombineHintSlot"));

            pSlot.transform.SetParent(m_RectTransform);
            pSlot.transform.localScale = new Vector3(1, 1, 1);

            this.m_pSlotList.Add(pSlot);

            return pSlot;
        }

        public override void close()
        {
            // Clears the list this popup was handed and drops the reference, so updateList cannot
            // run again until setData is called.
            this.m_pCombineDataList.Clear();
            this.m_pCombineDataList = null;
            base.close();
        }

        private void onClickCombineSlot(MercenaryCombineData pMercenaryCombineData)
        {
            this.close();
            PopupManager.instance.removePopupAll();

            // Marked open before the save below, so the saved combine data includes the newly
            // opened combination.
            pMercenaryCombineData.isOpen = true;

            var pPopupMercenaryCombineInfo = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_COMBINE_INFO) as PopupMercenaryCombineInfo;

            pPopupMercenaryCombineInfo.setData(pMercenaryCombineData);

            LocalServer.getInstance().saveCombineData();
        }

        public override void remove()
        {
            // Nothing to release if updateList never ran.
            if (m_pSlotList == null)
            {
                return;
            }

            for (int i = 0; i < this.m_pSlotList.Count; i++)
            {
                // Each slot destroys its own object, so the pool is emptied after the loop.
                this.m_pSlotList[i].remove();
            }

            this.m_pSlotList.Clear();

            this.m_pSlotList = null;
            this.m_pMercenaryCombineManager = null;
            this.m_pCombineDataList = null;
        }
    }
}
