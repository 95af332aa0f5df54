/*
 * Keeps exactly one highlighted tab in m_ButtonList. Awake wires each button to onClickSelectTap,
 * clears the highlights, renumbers Index to the array position, and then selects the starting
 * index. onClickSelectTap ignores a click on the tab already selected, moves the highlight and
 * raises onClickSelectTapItem. selectTap only moves the highlight and raises no event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.ui.common
{
    public class TabButtonManager : MonoBehaviour
    {
        //델리게이트
        public delegate void onSelectTapItem(int nIndex);

        //멤버변수
        public TabButton[] m_ButtonList;                                        //버튼리스트
        public onSelectTapItem onClickSelectTapItem;                            //이벤트 핸들여

        /// <summary>
        /// Not serialized and never set before Awake, so the first selected tab is index 0.
        /// </summary>
        private int m_nCurrentSelectIndex;                                      //현재 선택된 인덱스
        private TabButton m_pCurrentSelectButton;                               //현재 선택된 버튼

        public TabButton[] getButtonList
        {
            get
            {
                return m_ButtonList;
            }
        }

        private void Awake()
        {
            for (int n = 0; n < m_ButtonList.Length; n++)
            {
                if (m_ButtonList[n] != null)
                {
                    m_ButtonList[n].onSelectTapItem = onClickSelectTap;
                    m_ButtonList[n].isSelect = false;
                    // Renumbering makes Index equal to the array position, so getButton(n) finds
                    // m_ButtonList[n].
                    m_ButtonList[n].Index = n;
                }
            }

            // Raises onClickSelectTapItem only if a handler is already attached at this point; one
            // attached later never sees this first selection.
            onClickSelectTap(m_nCurrentSelectIndex);
        }

        //탭 클릭 되었을때
        public void onClickSelectTap(int nIndex)
        {

            //이전에 선택한 것과 일치하면 패스
            if (m_pCurrentSelectButton != null && m_nCurrentSelectIndex == nIndex)
            {
                // The null check lets the first call through even though the index already
                // matches, such as index 0 from Awake.
                return;
            }

            //이전에 선택을 해제하자
            if (m_pCurrentSelectButton != null)
            {
                m_pCurrentSelectButton.isSelect = false;
            }

            m_nCurrentSelectIndex = nIndex;
            // An index with no button leaves nothing highlighted, but the event below is still
            // raised with that index.
            m_pCurrentSelectButton = getButton(nIndex);

            if (m_pCurrentSelectButton != null)
            {
                m_pCurrentSelectButton.isSelect = true;
            }

            //이벤트 처리
            if (onClickSelectTapItem != null)
            {
                onClickSelectTapItem(nIndex);
            }
        }

        //탭 선택하기
        public void selectTap(int nIndex)
        {
            // Changes only the highlight and raises no event. m_pCurrentSelectButton follows
            // the new index, so the next click clears the highlighted button.
            m_nCurrentSelectIndex = nIndex;
            m_pCurrentSelectButton = getButton(nIndex);

            for (int n = 0; n < m_ButtonList.Length; n++)
            {
                if (m_ButtonList[n] != null)
                {
                    m_ButtonList[n].isSelect = nIndex == n ? true : false;
                }
            }
        }

        /// <summary>
        /// Searches by Index, not array position, and returns null when no button matches.
        /// </summary>
        public TabButton getButton(int nIndex)
        {
            for (int n = 0; n < m_ButtonList.Length; n++)
            {
                if (m_ButtonList[n] != null && m_ButtonList[n].Index == nIndex)
                {
                    return m_ButtonList[n];
                }
            }

            return null;
        }
    }
}
