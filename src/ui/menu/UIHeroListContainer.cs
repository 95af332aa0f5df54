/*
 * Holds the hero skill list. setData instantiates one UIHeroSkillSlot per HeroSkillData under the
 * content rect. active scrolls back to the top and refreshes the native ad. UpdateAds refreshes it
 * at most once per 30 units of GameTimer.CurrentTime. remove releases the slots so setData can
 * build the list again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui.menu
{
    public class UIHeroListContainer : MonoBehaviour
    {
        List<UIHeroSkillSlot> m_pSlotList;
        E_HERO_TAB m_eHeroTab;
        public RectTransform m_RectTransform;

        public Transform m_Parent;
        public Native_ADS m_Native_ADS;
        /// <summary>
        /// Time of the last ad refresh in GameTimer.CurrentTime units; it starts at 0.
        /// </summary>
        private double m_bLastUpdateAds;
        void Awake()
        {
        }

        public void setData(List<HeroSkillData> pDataList)
        {
            // Once slots exist, later calls are ignored until remove clears m_pSlotList.
            if (m_pSlotList != null)
                return;

            m_pSlotList = new List<UIHeroSkillSlot>();

            Vector2 vPosition = m_RectTransform.sizeDelta;
            // Height is 120 per skill plus 240 plus 30; 4 skills give 4*120+270 = 750.
            vPosition.y = pDataList.Count * 120 + 240 + 30;
            m_RectTransform.sizeDelta = vPosition;
            for (int i = 0; i < pDataList.Count; i++)
            {
                var pSlot = UIHeroSkillSlot.Instantiate(Resources.Load<UIHeroSkillSlot>("Prefabs/ui/menu/hero/HeroSkillSlot"));
                pSlot.transform.SetParent(m_RectTransform);

                var vSlotPosition = pSlot.transform.localPosition;

                {
                    vSlotPosition.x = 0;
                    // The first slot sits at y -300 and each next one 120 lower, so i = 2 is at
                    // -540.
                    vSlotPosition.y = -300 - i * 120;
                    pSlot.transform.localPosition = vSlotPosition;
                }
                pSlot.transform.localScale = new Vector3(1, 1, 1);

                pSlot.setData(pDataList[i]);
                m_pSlotList.Add(pSlot);
            }
        }

        public void active()
        {
            Vector2 vPosition = m_RectTransform.localPosition;
            vPosition.y = 0;
            m_RectTransform.localPosition = vPosition;

            gameObject.SetActive(true);
            // This refresh does not update m_bLastUpdateAds, so it does not delay the next
            // UpdateAds.
            m_Native_ADS.UpdateNativeAds();
        }

        public void UpdateAds()
        {
            // Example: after a refresh at 100, calls before time 130 return without refreshing.
            if (GameTimer.Instance.CurrentTime < (m_bLastUpdateAds + 30))
                return;

            m_Native_ADS.UpdateNativeAds();
            m_bLastUpdateAds = GameTimer.Instance.CurrentTime;
        }

        public void deactive()
        {
            gameObject.SetActive(false);
        }

        public void remove()
        {
            if (m_pSlotList != null)
            {
                for (int i = 0; i < m_pSlotList.Count; i++)
                    m_pSlotList[i].remove();

                m_pSlotList.Clear();
                m_pSlotList = null;
            }
        }
    }
}
