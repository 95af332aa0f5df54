/*
 * Shows a damage-per-second figure made of the mercenaries' total DPS plus every hit recorded in
 * the last second. addDamage queues each hit with a one-second lifetime. action ages the entries,
 * drops expired ones, sums the rest, and refreshes the label at most every 0.1 seconds.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using RenleZa;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.ui
{
    /// <summary>
    /// One recorded hit and the seconds for which it still counts toward the figure.
    /// </summary>
    public class DpsCoord
    {
        public double damage;
        public float  time;
    }

    public class UIHeroDps : MonoBehaviour
    {
        

        public Text m_TfDps;

        private double m_dTotalDamange;
        private List<DpsCoord> m_pDpsCoord;
        private float m_fTimer;

        private void Awake()
        {
            m_pDpsCoord = new List<DpsCoord>();

            m_TfDps.text = "1";
        }

        public void addDamage( double dDamage )
        {
            DpsCoord pDpsCoord = new DpsCoord();
            pDpsCoord.damage = dDamage;
            pDpsCoord.time = 1;

            m_pDpsCoord.Add(pDpsCoord);
        }


        public void action( float fElapsed )
        {
            m_dTotalDamange =  GameDataManager.getInstance().mercenaryDataManager.TotalMercenaryDps;

            // Removing at nCount and stepping back keeps the following entry from being skipped.
            // The total is rebuilt from scratch on every call, not accumulated.
            for (int nCount = 0; nCount < m_pDpsCoord.Count; ++nCount)
            {
                m_pDpsCoord[nCount].time -= fElapsed;
                if (m_pDpsCoord[nCount].time < 0.0f)
                {
                    m_pDpsCoord.RemoveAt(nCount);
                    --nCount;
                }
                else
                {
                    m_dTotalDamange += m_pDpsCoord[nCount].damage;
                }
            }

            m_fTimer += fElapsed;

            // Subtracting 0.1 instead of zeroing keeps leftover time, for example 0.13 leaves 0.03
            // toward the next refresh.
            if (m_fTimer < 0.1f)
                return;

            m_TfDps.text = NumericalFormatter.Format(m_dTotalDamange);

            m_fTimer -= 0.1f;
        }


    }
}
