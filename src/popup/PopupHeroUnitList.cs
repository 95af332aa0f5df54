/*
 * Lays out hero slots for one category at a time and keeps every slot it creates in a per-category
 * cache, so switching back to a category reuses its slots. setData hides the category shown
 * before, reuses or instantiates one slot per hero, and stacks them vertically; remove tears down
 * every cached slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupHeroUnitList : MonoBehaviour {
        /// <summary>
        /// Maps a category number to its slots in display order; m_nCurrentCategory stays -1 until
        /// a category has been shown.
        /// </summary>
        Dictionary<int, List<PopupHeroUnitSlot> > m_pHeroSlotList = new Dictionary<int, List<PopupHeroUnitSlot>>();
        int m_nCurrentCategory = -1;


        public void setData(int nCategory, List<HeroData> pList)
        {
            if(!m_pHeroSlotList.ContainsKey(nCategory))
            {
                m_pHeroSlotList[nCategory] = new List<PopupHeroUnitSlot>();
            }
        
            // Asking again for the category already on screen returns without touching the slots,
            // even if pList is different.
            if(m_nCurrentCategory == nCategory)
            {
                return;
            }

            removeCategory(m_nCurrentCategory);

            for(int i=0; i<pList.Count; ++i)
            {
                PopupHeroUnitSlot pSlot = null;
                if(m_pHeroSlotList[nCategory].Count <= i)
                {
                    // A new slot is created only when this category's cache is shorter than the
                    // list being shown.
                    pSlot = Instantiate(Resources.Load<PopupHeroUnitSlot>("Prefabs/popup/heromgr/HeroUnitSlot"));
                    m_pHeroSlotList[nCategory].Add(pSlot);                    
                }else{
                    pSlot = m_pHeroSlotList[nCategory][i];
                }
                pSlot.setData(pList[i]);
                Vector3 vPos = pSlot.transform.localPosition;
                vPos.x = 0;
                // Slots are 181 units apart starting at -90; for example, the third slot (i = 2)
                // sits at y = -452.
                vPos.y = (-90) - (i * 181);          
                pSlot.transform.SetParent(transform);
                pSlot.transform.localPosition = vPos;
                pSlot.transform.localScale = new Vector3(1,1,1);
                pSlot.gameObject.SetActive(true);
            }
            m_nCurrentCategory = nCategory;

        }

        void removeCategory(int nCategory)
        {
            if(m_nCurrentCategory == -1)
            {
                return;
            }
            for(int i=0; i<m_pHeroSlotList[nCategory].Count; ++i)
            {
                m_pHeroSlotList[nCategory][i].gameObject.SetActive(false);
            }
        }

        public void remove()
        {
            if(null == m_pHeroSlotList)
            {
                return;
            }

            foreach(KeyValuePair<int, List<PopupHeroUnitSlot>> pDataList in m_pHeroSlotList)
            {
                List<PopupHeroUnitSlot> pHeroSlotList = pDataList.Value;
                for(int i=0; i<pHeroSlotList.Count; ++i)
                {
                    pHeroSlotList[i].remove();                    
                }
                pHeroSlotList.Clear();
            }
            m_pHeroSlotList.Clear();
            // Once the dictionary is null, the check at the top makes any further call to remove
            // return at once.
            m_pHeroSlotList = null;
        }
	}
}
