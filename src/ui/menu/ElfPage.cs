/*
 * Builds the elf page list from ElfData. UIElfPage.init hands the elf manager's list to
 * UIElfList.setList, which sizes the content rect and instantiates one UIElfSlot prefab per entry.
 * The page's start, close and remove forward to the list's active, deactive and remove.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.popup;
using com.alrivex.battlecat.plugin;

namespace com.alrivex.battlecat.ui.menu
{
	public class UIElfList : MonoBehaviour
    {
        public RectTransform m_RectTransform;

        List<UIElfSlot> m_pSlotList = null;

        void Awake()
        {
        }

        public void setList(List<ElfData> pElfList)
        {
            Vector2 vPosition = m_RectTransform.sizeDelta;
            // Content height is 144 per entry plus 30; for 3 elves it becomes 3*144+30 = 462.
            vPosition.y = pElfList.Count * 144 + 30;
            m_RectTransform.sizeDelta = vPosition;

            // A new list is created on each call; slots from an earlier call are not destroyed
            // here, only by remove.
            m_pSlotList = new List<UIElfSlot>();

            for(int i = 0; i < pElfList.Count; i++)
            {
                var pSlot = UIElfSlot.Instantiate(Resources.Load<UIElfSlot>("Prefabs/ui/menu/elf/ElfSlot"));
                pSlot.transform.SetParent(m_RectTransform);

                var vSlotPosition = pSlot.transform.localPosition;
                vSlotPosition.x = 0;
                // Slot i sits at y = -86 - i*144, so the third slot (i = 2) is at -374.
                vSlotPosition.y = -86 - i * 144;
                pSlot.transform.localPosition = vSlotPosition;

                // Scale is reset after parenting because SetParent keeps the world transform by
                // default, which can change the local scale.
                pSlot.transform.localScale = new Vector3(1, 1, 1);

                pSlot.setData(pElfList[i]);
                m_pSlotList.Add(pSlot);

                pSlot.gameObject.SetActive(true);
            }

            active();
        }

        public void active()
        {
            // Setting the content y back to 0 returns the list to its top.
            Vector2 vPosition = m_RectTransform.localPosition;
            vPosition.y = 0;
            m_RectTransform.localPosition = vPosition;

            gameObject.SetActive(true);
        }

        public void action(float fElapsed)
        {
        }

        public void deactive()
        {
            gameObject.SetActive(false);
        }

        public void remove()
        {
            if(m_pSlotList == null)
                return;

            // Each slot's remove detaches its event handlers and destroys its GameObject.
            for(int i = 0; i < m_pSlotList.Count; i++)
                m_pSlotList[i].remove();

            m_pSlotList.Clear();
            // Nulling the list makes a second remove return early.
            m_pSlotList = null;
        }
    }

    public class UIElfPage : UIMenuPage
    {
        public UIElfList m_ElfList;


        public override void init()
        {
            m_ElfList.setList(GameDataManager.getInstance().elfDataManager.ElfDataList);
        }

        public override void start()
        {
            m_ElfList.active();
            gameObject.SetActive(true);
        }

        public override void close()
        {
            m_ElfList.deactive();
            gameObject.SetActive(false);
        }

        public override void action(float fElapsed)
        {
            m_ElfList.action(fElapsed);
        }

        public override void remove()
        {
            m_ElfList.remove();
        }
    }
}
