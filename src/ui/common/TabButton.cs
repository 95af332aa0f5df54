/*
 * One tab of a TabButtonManager group. Setting isSelect stores the state and shows or hides the
 * highlight. A click reports Index through onSelectTapItem, which the manager assigns, and the
 * manager also overwrites Index with the button's array position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.ui.common
{
    public class TabButton : MonoBehaviour
    {
        //멤버변수
        public int Index;                       //탭 버튼 순번
        public int Group;                       //탭 그룹
        private bool m_bSelect;                 //선택되어있는지?
        public Image m_Highlight;              //강조 이미지
        public TabButtonManager.onSelectTapItem onSelectTapItem;        //선택된 이벤트 처리

        public bool isSelect
        {
            set
            {
                m_bSelect = value;
                m_Highlight.gameObject.SetActive(m_bSelect);
            }
            get
            {
                return m_bSelect;
            }
        }

        //버튼이 클릭되었을 때
        public void onClickSelectTap()
        {
            // With no callback assigned the click does nothing.
            if(onSelectTapItem != null)
            {
                onSelectTapItem(Index);
            }
        }
    }
}
