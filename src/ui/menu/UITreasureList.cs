/*
 * Builds a grid of treasure slots inside m_RectTransform, four per row, sizes the content to fit,
 * and tears the grid down through remove. The slot list doubles as a built flag, so setList works
 * only once until remove clears it.
 */
using RenleZa;
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;
using System.Collections.Generic;
using com.alrivex.battlecat.popup;


namespace com.alrivex.battlecat.ui.menu {
    public class UITreasureList : MonoBehaviour  {
      public RectTransform m_RectTransform;
      
      private List<UITreasureSlot> m_pSlotList;

      void Awake() {


      }
      
      public void setList(List<TreasureData> pTreasureList) {

          // A second call is ignored until remove has set the list back to null.
          if(m_pSlotList != null) return;

          m_pSlotList = new List<UITreasureSlot>();

          Vector2 pSize = m_RectTransform.sizeDelta;
          // Height is the row count times 130, plus 36. For 10 treasures that is ceil(2.5) = 3
          // rows, so 3*130+36 = 426.
          pSize.y = Mathf.Ceil((float)(pTreasureList.Count)/4)*130 + 36;
          m_RectTransform.sizeDelta = pSize;

          for(int i = 0; i < pTreasureList.Count; i++) {
              UITreasureSlot pUITreasureSlot = Instantiate<UITreasureSlot>(Resources.Load<UITreasureSlot>("Prefabs/ui/menu/treasure/TreasureSlot"));
              pUITreasureSlot.transform.SetParent(m_RectTransform);
              Vector3 pPos = pUITreasureSlot.transform.localPosition;
              // Columns sit at x = -255, -85, 85 and 255, and rows step down 120 from y = -74.
              // Index 5 therefore lands at (-85, -194).
              pPos.x = -255 + (i%4)*170;
              pPos.y = -74 - (i/4)*120;
              pUITreasureSlot.transform.localPosition = pPos;
              // Scale is reset to 1 after reparenting.
              pUITreasureSlot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
              pUITreasureSlot.setData(pTreasureList[i]);

              m_pSlotList.Add(pUITreasureSlot);
          }
      }

      public void active() {

        // Resets the content's y to 0 before showing it.
        Vector2 pPos = m_RectTransform.localPosition;
        pPos.y = 0;
        m_RectTransform.localPosition = pPos;

        gameObject.SetActive(true);
      }

      public void deactive() {
        gameObject.SetActive(false);
      }
      
      public void remove() {

        if(m_pSlotList == null) return;

        for(int i = 0; i < m_pSlotList.Count; i++) {
            // Each slot unsubscribes from its data and destroys its own GameObject.
            m_pSlotList[i].remove();
        }

        m_pSlotList.Clear();
        m_pSlotList = null;
      }
      
    }
}
