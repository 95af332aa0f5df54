/*
 * Builds, once, one library slot per combination, stacked vertically 123 units apart, and sizes
 * the scroll content to fit. Later updateList calls only rebind each slot to the combination at
 * the same index.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using System.Collections.Generic;

namespace com.alrivex.battlecat.popup
{
	public class PopupMercenaryCombineLabraryList : MonoBehaviour
    {
        public RectTransform m_RectTransform;

        private List<PopupMercenaryCombineLabrarySlot> m_pSlotList;

        private MercenaryCombineManager m_pMercenaryCombineManager;

        public void setData()
        {
            m_pSlotList = new List<PopupMercenaryCombineLabrarySlot>();
            m_pMercenaryCombineManager = GameDataManager.getInstance().mercenaryDataManager.MercenaryCombineManager;

            Vector2 pVec = m_RectTransform.sizeDelta;
            
            // Content height is the count times 123; for example 20 combinations give 2460.
            pVec.y = m_pMercenaryCombineManager.CombineList.Count * 123;


            m_RectTransform.sizeDelta = pVec;

            for (int i = 0; i < m_pMercenaryCombineManager.CombineList.Count; i++)
            {
                var pSlot = Instantiate(Resources.Load<PopupMercenaryCombineLabrarySlot>("Prefabs/popup/mercenarymgr/MercenaryCombineLibrarySlot"));

                pSlot.transform.SetParent(m_RectTransform);

                Vector3 vec = pSlot.transform.localPosition;
                vec.x = 0;
                // The first slot sits at -60 and each following one 123 lower; for example i = 2
                // gives -306.
                vec.y = -60 - i * 123;
                pSlot.transform.localPosition = vec;

                pSlot.transform.localScale = new Vector3(1, 1, 1);
                m_pSlotList.Add(pSlot);
            }

        }

        public void updateList()
        {
            // The slots are created lazily on the first update; the slot count then stays fixed at
            // the combination count seen at that time.
            if (m_pSlotList == null)
            {
                this.setData();
            }

            for (int i = 0; i < m_pSlotList.Count; i++)
            {
                this.m_pSlotList[i].setData(this.m_pMercenaryCombineManager.CombineList[i]);
            }
        }

    }
}
