/*
 * Owns the unit managers for a stage and passes calls on to them: init builds them around the hero
 * leader, startStage hands them the map, action updates them each tick, and onFindMonster records
 * the hero's chosen target. The monster manager is assigned in the scene rather than created here.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
	public class UnitManager : MonoBehaviour
	{
		public Transform m_HeroLayer;
		public Transform m_MercenaryLayer;
		public Transform m_MosterLayer;
		public Transform m_ElfLayer;

		public MonsterUnitManager m_pMonsterUnitManager;

		private HeroUnitManager m_pHeroUnitManager;
		private MercenaryUnitManager m_pMercenaryUnitManager;
		private MissileUnitManager m_pMissleUnitManager;
		private MercenaryDataManager m_pMercenaryDataManager;
		private ElfUnitManager m_pElfUnitManager;

		private MonsterUnit m_pTargetMonster;

		void Awake()
		{
		}

		public void init()
		{
			m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;

			// The hero manager is built first because the monster, mercenary and elf managers all
			// take its leader.
			if (m_pHeroUnitManager == null)
			{
				m_pHeroUnitManager = new HeroUnitManager ();
				m_pHeroUnitManager.init (m_HeroLayer);
			}

			// The monster manager is reinitialised on every call, while the others are created
			// only when missing, so a repeated init keeps the existing hero, mercenary and elf
			// managers.
			if (m_pMonsterUnitManager != null)
			{
				m_pMonsterUnitManager.init(m_MosterLayer, m_pHeroUnitManager.leader);
			}

			if (m_pMercenaryUnitManager == null)
			{
				m_pMercenaryUnitManager = new MercenaryUnitManager ();
				m_pMercenaryUnitManager.init (m_MercenaryLayer, m_pMercenaryDataManager.MercenaryList, m_pHeroUnitManager.leader);
			}

			if (m_pElfUnitManager == null)
			{
				m_pElfUnitManager = new ElfUnitManager ();
				m_pElfUnitManager.init (m_ElfLayer, GameDataManager.getInstance().elfDataManager.ElfDataList, m_pHeroUnitManager.leader);
			}

			if (m_pMissleUnitManager == null)
			{
				m_pMissleUnitManager = new MissileUnitManager ();
				m_pMissleUnitManager.init ();
			}
		}

		public void startStage(MapData pMapData)
		{
			// Monsters get their floors separately, through setMapToMonster and
			// setBossMapToMonster.
			m_pHeroUnitManager.startStage (pMapData);
			m_pMercenaryUnitManager.startStage (pMapData);
			m_pElfUnitManager.startStage (pMapData);
		}

		public void endStage()
		{

		}

		public void touchActive()
		{
			m_pHeroUnitManager.touchActive();
		}

		public void resetPosition()
		{
			m_pHeroUnitManager.resetStagePosition();
		}


		public void setMapToMonster(MapData pMapData, int nLevel, int nMonsterIndex)
		{
			m_pMonsterUnitManager.setMapFloor(pMapData, nLevel, nMonsterIndex);
		}

		public void setBossMapToMonster(MapData pMapData, int nMonsterIndex)
		{
			m_pMonsterUnitManager.setBossFloor(pMapData, nMonsterIndex);
		}

		public MonsterUnit onFindMonster(BaseUnit pUnit, MonsterUnit pMonster)
		{
			// Every caller gets the target stored and its hp restored; a null monster clears the
			// stored target.
			m_pTargetMonster = pMonster;
			if (m_pTargetMonster != null)
			{
				m_pTargetMonster.recoverHp ();
			}

			// Only a hero caller retargets the hero and the mercenaries and records the monster's
			// order index and wait-boss flag in the stage data.
			if (pUnit is HeroUnit)
			{
				((HeroUnit)pUnit).setTarget(pMonster);
				m_pMercenaryUnitManager.setTarget ();

				if (pMonster != null)
				{
					GameDataManager.getInstance().stageDataManager.currentMonstIndex = pMonster.MonsterOrderIndex;
					GameDataManager.getInstance ().stageDataManager.isWaitBossBattle = pMonster.isWaitBoss;

					// A monster waiting for the boss overrides the recorded index with 9.
					if (pMonster.isWaitBoss)
					{
						GameDataManager.getInstance ().stageDataManager.currentMonstIndex = 9;
					}
				}
			}
			else if (pUnit is MercenaryUnit)
			{
			}
			return pMonster;
		}

		public void action(float fElapsed)
		{
			// The null checks let this run before init or after remove; the update order is hero,
			// mercenary, monster, elf.
			if (m_pHeroUnitManager != null)
			{
				m_pHeroUnitManager.action(fElapsed);
			}

			if (m_pMercenaryUnitManager != null)
			{
				m_pMercenaryUnitManager.action(fElapsed);
			}

			if (m_pMonsterUnitManager != null)
			{
				m_pMonsterUnitManager.action(fElapsed);
			}

			if (m_pElfUnitManager != null)
			{
				m_pElfUnitManager.action (fElapsed);
			}
		}

		/// <summary>
		/// Valid only between init and remove, since remove clears the hero manager.
		/// </summary>
		public HeroUnit getHeroLeader()
		{
			return m_pHeroUnitManager.leader;
		}

		public HeroUnitManager heroUnitManager
		{
			get { return m_pHeroUnitManager; }
		}

		public MonsterUnitManager monsterUnitManager
		{
			get { return m_pMonsterUnitManager; }
		}

		public MercenaryUnitManager mercenaryUnitManager
		{
			get { return m_pMercenaryUnitManager; }
		}

		public ElfUnitManager elfUnitManager
		{
			get { return m_pElfUnitManager; }
		}

		public MonsterUnit targetMonster
		{
			get { return m_pTargetMonster; }
		}

		public HeroUnit heroUnit
		{
			get { return m_pHeroUnitManager.leader; }
		}

		/// <summary>
		/// Missile manager and mercenary data are kept; all other managers are released, and the
		/// scene's monster manager stays assigned for the next init.
		/// </summary>
		public void remove()
		{
			if (m_pHeroUnitManager != null)
			{
				m_pHeroUnitManager.remove();
				m_pHeroUnitManager = null;
			}

			if (m_pMonsterUnitManager != null)
			{
				m_pMonsterUnitManager.remove();
			}

			if (m_pMercenaryUnitManager != null)
			{
				m_pMercenaryUnitManager.remove();
				m_pMercenaryUnitManager = null;
			}

			if (m_pElfUnitManager != null)
			{
				m_pElfUnitManager.remove ();
				m_pElfUnitManager = null;
			}

			m_pTargetMonster = null;
		}
	}
}
