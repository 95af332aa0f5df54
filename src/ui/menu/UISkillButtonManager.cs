/*
 * Fans out skill data, per-frame updates and teardown to a fixed array of UISkillButton. It
 * re-raises each button's tip show and end events through its own onSetForceTip and onEndForceTip.
 */
using RenleZa;
using UnityEngine;

using System.Collections.Generic;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.popup;


namespace com.alrivex.battlecat.ui.menu {
    public class UISkillButtonManager : MonoBehaviour  {
        public onSetForceTip onSetForceTip;
        public onEndForceTip onEndForceTip;

        public UISkillButton[] m_SkillButtonList;

        public void setData(List<HeroSkillData> pSkillDataList) {
        
           // Buttons are paired with list entries by index. The list needs at least as many
           // entries as the array has buttons; any extra entries are ignored.
           for(int i = 0; i < m_SkillButtonList.Length; i++) {
               m_SkillButtonList[i].setData(pSkillDataList[i]);

               // Each call adds another pair of forwarding handlers to every button.
               m_SkillButtonList[i].onSetForceTip += onSetFroceTipSkillButton;
               m_SkillButtonList[i].onEndForceTip += onEndForceTipSkillButton;
           }
        }

        /// <summary>
        /// Passes the tip on only if something is subscribed to this manager.
        /// </summary>
        private void onSetFroceTipSkillButton(string szTip) {
            if(onSetForceTip != null) {
                onSetForceTip(szTip);
            }
        }

        private void onEndForceTipSkillButton() {
            if(onEndForceTip != null) {
                onEndForceTip();
            }
        }

        public void action(float fElapsed) {
            for(int i = 0; i < m_SkillButtonList.Length; i++) {
                m_SkillButtonList[i].action(fElapsed);
            }
        }

        public void remove() {
            for(int i = 0; i < m_SkillButtonList.Length; i++) {
                m_SkillButtonList[i].remove();
            }
        }
    }
}
