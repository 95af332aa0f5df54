/*
 * Switches the boss area between a monster counter and one of two boss buttons, and turns those
 * button clicks into dispatcher messages. setNormalMonster shows the counter and hides both
 * buttons, while setBoss hides the counter and shows exactly one button.
 */
using UnityEngine;

using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ui
{
    public class UIBossButton : MonoBehaviour
    {
        public GameObject m_BattleButton;
        public GameObject m_RunButton;
        public GameObject m_MonsterCount;

        public UnityEngine.UI.Text m_TfMonsterCount;

        public void setNormalMonster()
        {
            gameObject.SetActive(true);

            m_MonsterCount.gameObject.SetActive(true);
            m_RunButton.gameObject.SetActive(false);
            m_BattleButton.gameObject.SetActive(false);
        }

        public void setMonsterCount( int nCount )
        {
            // Shows progress out of a fixed 10, for example 3 becomes "3/10"; the count is not
            // clamped.
            m_TfMonsterCount.text = nCount.ToString() + "/10";
        }

        public void setBoss( bool bBoss )
        {
            m_MonsterCount.gameObject.SetActive(false);

            // With bBoss false only m_BattleButton is visible; with true only m_RunButton is.
            if (!bBoss)
            {
                m_RunButton.gameObject.SetActive(false);
                m_BattleButton.gameObject.SetActive(true);
            }
            else
            {
                m_RunButton.gameObject.SetActive(true);
                m_BattleButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only dispatches E_LOSE_BOSS through the shared MessageDispatcher; this component changes
        /// no state of its own on the click.
        /// </summary>
        public void onClickLoseBoss()
        {
            // message 보낸다.
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_LOSE_BOSS, 0.0f, null);
        }

        public void onClickChallengeBoss()
        {
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_CHALLENGE_BOSS, 0.0f, null);
        }
      

        public void remove()
        {

        }
    }
}//end namespace : com.alrivex.battlecat.ui
