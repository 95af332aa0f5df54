/*
 * Creates and owns the hero units (one slot, the leader) plus a ghost unit that starts inactive,
 * all parented under the transform given to init. init must run first: it hooks the hero data
 * manager's change event and builds the units. After that, stage starts, taps and per-frame
 * updates are forwarded to every slot. When the selected hero changes, the existing unit is
 * reloaded in place instead of rebuilt. remove tears everything down and unhooks the event.
 */
using UnityEngine;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
	public class HeroUnitManager
    {
        private Transform m_pParent;

        private HeroUnit[] m_pHeroUnitList;

        private HeroDataManager m_pHeroDataManager;

        private HeroGhostUnit m_pGhostUnit;


        public void init(Transform pParent)
        {
            m_pParent = pParent;

            // Single slot; index 0 is the leader returned by leader.
            m_pHeroUnitList = new HeroUnit[1];

            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;
            // Assignment replaces any handler already on the event, while remove takes it off with
            // -=.
            m_pHeroDataManager.onChangeHeroUnit = changeHeroUnit;
            initUnit();
            
        }

        private void initUnit()
        {
            m_pHeroUnitList[0] = createHero(m_pHeroDataManager.CurrentSelectHeroData);
            m_pHeroUnitList[0].setLeaderUnit();

            createGhost();
        }

        /// <summary>
        /// An empty slot is filled from CurrentSelectHeroData rather than pData. Otherwise the old
        /// animation is released and the same unit reloads pData.
        /// </summary>
        public void changeHeroUnit(HeroData pData)
        {
            if(m_pHeroUnitList[0] == null)
            {
                initUnit();
                return;
            }
            m_pHeroUnitList[0].removeUnit();
            m_pHeroUnitList[0].changeData(pData);
        }

        private void createGhost()
        {
            m_pGhostUnit = (HeroGhostUnit)MonoBehaviour.Instantiate(Resources.Load<HeroGhostUnit>("Prefabs/game/unit/GhostUnit"));
            m_pGhostUnit.transform.SetParent(m_pParent);
            // The ghost is created hidden but still receives action calls each frame.
            m_pGhostUnit.gameObject.SetActive(false);
        }

		private HeroUnit createHero(HeroData pHeroData)
		{
            HeroUnit pHeroUnit = (HeroUnit)MonoBehaviour.Instantiate(Resources.Load<HeroUnit>("Prefabs/game/unit/HeroUnit"));
            // setData runs before parenting, and the scale is reset to 1 after SetParent.
            pHeroUnit.setData(pHeroData);
            pHeroUnit.transform.SetParent(m_pParent);
            pHeroUnit.transform.localScale = new Vector3(1, 1, 1);


            return pHeroUnit;

        }

        public HeroUnit leader
        {
            get
            {
                return m_pHeroUnitList[0];
            }
        }

        public HeroGhostUnit GhostUnit
        {
            get
            {
                return m_pGhostUnit;
            }
        }

        public void resetStagePosition()
        {
            for (int i = 0; i < m_pHeroUnitList.Length; i++)
            {
                Vector3 vTemp = m_pHeroUnitList[i].transform.position;
                // Shifts each hero 2 units left, keeping y and z.
                vTemp.x = m_pHeroUnitList[i].transform.position.x - 2;
                m_pHeroUnitList[i].transform.position = vTemp;
            }
        }

        /// <summary>
        /// Puts each hero at x -0.7, or -3.0 on a boss stage, makes it invisible and enters the
        /// start motion, which fades alpha back in before the hero moves.
        /// </summary>
        public void startMoveHero(bool bBossStage = false)
        {
            for (int i = 0; i < m_pHeroUnitList.Length; i++)
            {
                Vector3 vTemp = m_pHeroUnitList[i].transform.position;

                if (bBossStage == false)
                {
                    vTemp.x = -0.7f;
                }
                else
                {
                    vTemp.x = -3.0f;
                }

                m_pHeroUnitList[i].transform.position =vTemp ;

                m_pHeroUnitList[i].setAlpha(0);

                m_pHeroUnitList[i].changeStartMotion();
            }
        }

        public void startStage(MapData pMapData)
        {
            for (int i = 0; i < m_pHeroUnitList.Length; i++)
            {
                m_pHeroUnitList[i].setFloor(pMapData, true);
            }
        }

        public void touchActive()
        {
            for (int i = 0; i < m_pHeroUnitList.Length; i++)
            {
                m_pHeroUnitList[i].touchActiveUnit();
            }
        }

        public void action(float fElapsed)
        {
            // Returns early once remove has cleared the list.
            if (m_pHeroUnitList == null)
            {
                return;
            }

            for (int i = 0; i < m_pHeroUnitList.Length; i++)
            {
                m_pHeroUnitList[i].action(fElapsed);
            }
            if (m_pGhostUnit != null)
            {
                m_pGhostUnit.action(fElapsed);
            }
		}

        public void remove()
        {
            m_pParent = null;
            if (m_pHeroUnitList != null)
            {
                for (int i = 0; i < m_pHeroUnitList.Length; i++)
                {
                    if (m_pHeroUnitList[i] != null)
                    {
                        m_pHeroUnitList[i].remove();
                    }
                }
                m_pHeroUnitList = null;
            }

            if (m_pHeroDataManager != null)
            {
                m_pHeroDataManager.onChangeHeroUnit -= changeHeroUnit;
            }
            m_pHeroDataManager = null;

            if(m_pGhostUnit != null)
            {
                m_pGhostUnit.remove();
                m_pGhostUnit = null;
            }
        }

    }
}
