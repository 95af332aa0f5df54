/*
 * Shows the current target monster's HP as a bar and a number and, for boss monsters, a 30-second
 * battle timer. setMonster binds a monster, or with null clears and hides the panel. Update then
 * polls the bound monster each frame, hides the panel when the monster dies, and redraws the HP
 * only when the value has changed since the last draw. setBattleTimer receives the remaining
 * seconds from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

using RenleZa;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ui
{
	public class UIEnemyInfo : MonoBehaviour
	{
        public Slider m_HpSlider;
        public Slider m_TimeSlider;
        public Text m_TfTime;
        public Text m_TfHp;
        public Text m_TfName;
        public GameObject m_HpBar;
        public GameObject m_TimeBar;

        MonsterUnit m_pMonsterUnit;
        /// <summary>
        /// HP at the last redraw, compared each frame so formatting is skipped when nothing
        /// changed.
        /// </summary>
        double m_dHp;

        private void Awake()
        {
            LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;

        }

        private void onChangeLanguage()
        {
            if (m_pMonsterUnit == null)
                return;
        }


        public void setMonster(MonsterUnit pMonsterUnit)
        {
            m_pMonsterUnit = pMonsterUnit;

            if (m_pMonsterUnit == null)
            {
                m_TfName.text = string.Empty;
                m_HpSlider.gameObject.SetActive(false);
                m_TimeBar.gameObject.SetActive(false);

                m_TfHp.text = string.Empty;

                gameObject.SetActive(false);
                
                return;
            }

            gameObject.SetActive(true);

            m_HpSlider.gameObject.SetActive(true);
            m_HpSlider.value = 1.0f;
            m_TfHp.text = NumericalFormatter.Format(Math.Round(m_pMonsterUnit.Hp));

            m_TfName.text = string.Empty;

            // Caches the starting HP so Update skips redrawing until it changes; the slider starts
            // full at 1.0 rather than at Hp/MaxHp.
            m_dHp = m_pMonsterUnit.Hp;

            if (m_pMonsterUnit.isBossMonster)
            {
                m_TimeBar.gameObject.SetActive(true);
                m_TimeSlider.value = 1.0f;
                // Fixed starting label matching the 30-second scale that setBattleTimer uses.
                m_TfTime.text = "30.0sec";
            }
            else
            {
                m_TimeBar.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            if (m_pMonsterUnit == null)
                return;

            // A dead monster clears the panel through setMonster(null), which also drops the
            // reference, so later frames return at the first check.
            if (m_pMonsterUnit.isDie())
            {
                setMonster(null);
                return;
            }

            // Exact equality on the double, so any change, however small, triggers a redraw.
            if (m_dHp.Equals(m_pMonsterUnit.Hp))
                return;

            // Fraction of max HP, for example 250 of 1000 gives 0.25; the number beside it is
            // rounded to a whole value before formatting.
            m_HpSlider.value = (float)(m_pMonsterUnit.Hp / m_pMonsterUnit.MaxHp);
            m_TfHp.text = NumericalFormatter.Format(Math.Round(m_pMonsterUnit.Hp));

            m_dHp = m_pMonsterUnit.Hp;
        }

        public void setBattleTimer(float fTime)
        {
            // The slider maps 0–30 seconds onto 0–1, for example 12 gives 0.4; the text is the
            // value with one decimal place followed by "sec".
            m_TimeSlider.value = fTime / 30.0f;
            m_TfTime.text = new StringBuilder().Append(fTime.ToString("N1")).Append("sec").ToString();
        }

        public void onClickLoseBoss()
        {
            // message 보낸다.
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_LOSE_BOSS, 0.0f, null);
        }

        public void onClickChallengeBoss()
        {
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_CHALLENGE_BOSS, 0.0f, null);
        }


        /// <summary>
        /// Drops the monster reference so Update stops polling; the panel's visibility is left as
        /// it is.
        /// </summary>
        public void remove()
        {
            m_pMonsterUnit = null;
        }
	}
}//end namespace : com.alrivex.battlecat.ui
