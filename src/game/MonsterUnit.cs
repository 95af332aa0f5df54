/*
 * Drives one monster on the battlefield. It stays inactive until the leader hero is within 5 units
 * to its left, then shows itself and enters the attack state, where it eases back from each hit's
 * knockback. Hits lower its hp, with boss or treasure bonuses added. When hp reaches zero it sends
 * the death messages, calls the die callback once, and plays a bouncing fall. After the third
 * bounce it moves to the remove state and calls the remove callback once. setData must run before
 * action, because action reads the leader and the monster data.
 */
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.message;


namespace com.alrivex.battlecat.game
{
	public class MonsterUnit: BaseUnit
	{
		public UnitAnimation		    m_MotionController;
		public onRemoveMonsterUnit      onRemoveMonsterUnit;
		public onDieMonsterUnit         onDieMonsterUnit;
		
		public int Target;

		public double m_dHp = 100d;

		//unit
		protected MonsterData 	        m_pMonsterData;
		/// <summary>
		/// Attack and Die each act only in their own state, so this value decides which of the two
		/// runs every frame.
		/// </summary>
		protected E_MONSTER_STATE 	    m_eMonsterState;
		protected HeroUnit 	            m_pLeaderUnit;

		/// <summary>
		/// Stays false until the leader comes near. While false, action keeps checking distance,
		/// and the facing methods and Die do nothing.
		/// </summary>
		protected bool                  m_bLoad;
		protected double                m_dMaxHp = 100d;
		protected float                 m_fDieTimer;
		protected int                   m_nDieIndex;
		protected float                 m_fDamageTimer;
		protected float                 m_fForce;

		//method-----------------------------------
		public MonsterUnit() : base()
		{
			
		}

		/// <summary>
		/// Resets the unit for reuse. Clearing m_bLoad makes it wait for the leader again. E_DIE is
		/// harmless here because Die returns while the unit is not loaded, and action switches to
		/// E_ATTACK on load.
		/// </summary>
		public virtual void setData(MonsterData pMonsterData, HeroUnit pLeaderUnit)
		{
			m_bLoad = false;
			m_pMonsterData = pMonsterData;
			m_dHp = m_pMonsterData.Hp;
			m_dMaxHp = m_dHp;
			m_pLeaderUnit = pLeaderUnit;
			Target = pMonsterData.MonsterOrderIndex;
            m_eMonsterState = E_MONSTER_STATE.E_DIE;
		}

		/// <summary>
		/// Writes the new hp into the shared data and the unit, and refills current hp to the new
		/// maximum.
		/// </summary>
		public void setHp(double dHp)
        {
			m_pMonsterData.Hp = dHp;
			m_dHp = m_dMaxHp = dHp;
        }

		public virtual void recoverHp()
        {
            m_dHp = m_dMaxHp;
        }

		/// <summary>
		/// A negative x scale mirrors the sprite horizontally. The load check matters because
		/// m_MotionController is only initialised when the unit loads in action.
		/// </summary>
		public virtual void rightMove()
		{
			if(!m_bLoad)
				return;

			transform.localScale =  new Vector3(m_MotionController.Scale * -1f, m_MotionController.Scale, 1);
		}

		public virtual void leftMove()
		{
			if(!m_bLoad)
				return;

			transform.localScale = new Vector3(m_MotionController.Scale , m_MotionController.Scale, 1);
		}
		
		/// <summary>
		/// Zero damage and hits on an already dead unit are ignored. The bonuses are percentages of
		/// the hit. For example, a 100 hit on a boss with BossDamageIncrease 20 and a treasure
		/// value of 10 deals 100 + 20 + 10 = 130, rounded before it is subtracted.
		/// </summary>
		public virtual void damage(double dHp)
		{
			if(dHp == 0d)
				return;
            if (m_dHp <= 0d)
                return;

			double fMercenaryDamage = 0;
			double fTreasureDamage = 0;

			if(isBossMonster)
			{
				fMercenaryDamage = dHp * GameDataManager.getInstance().mercenaryDataManager.BossDamageIncrease * 0.01f;
				fTreasureDamage = dHp * GameDataManager.getInstance().treasureDataManager.TreasureList[9].Value * 0.01f;
			}
			else
			{
				fMercenaryDamage = 0;
				fTreasureDamage = dHp * GameDataManager.getInstance().treasureDataManager.TreasureList[12].Value * 0.01f;
			}

			m_dHp -= System.Math.Round((dHp + fMercenaryDamage + fTreasureDamage));
			m_MotionController.aniDamageMotion();

			// For 0.3 seconds Attack keeps the damage motion, then returns to idle.
			m_fDamageTimer = 0.3f;

			// Pushes the sprite's local x out to 0.3 as knockback unless it is already at least
			// 0.15 out. Attack lerps it back to zero.
			if(m_MotionController.transform.localPosition.x < 0.15f)
				m_MotionController.transform.localPosition = new Vector3(0.3f, 0, 0);

			if(m_dHp <= 0d)
			{	
				m_dHp = 0d;
				m_eMonsterState = E_MONSTER_STATE.E_DIE;
				MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_DEAD_MONSTER, 0, null);

				// Random.Range over 0 to 100 makes STERN_PROBABILITY a percent chance.
				if (UnityEngine.Random.Range(0f, 100f) < GameData.STERN_PROBABILITY)
                    MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_MERCENARY_STERN, 0, null);

				m_fDieTimer = 0;
				m_nDieIndex = 0;
				// Starting upward speed for the bouncing fall in Die.
				m_fForce = 2.5f;
				
				// The callback is cleared after it fires so a later hit cannot report the death
				// twice.
				if(onDieMonsterUnit != null)
				{
					onDieMonsterUnit(this);
					onDieMonsterUnit = null;
				}
			}
		}
		
		public override void action(float fElapsed)
		{
			base.action(fElapsed);
				
			if(!m_bLoad)
			{
				// Loads once the leader's x plus 5 passes this unit's x.
				if(m_pLeaderUnit.transform.position.x + 5 > transform.position.x)
				{
					m_bLoad = true;
					this.gameObject.SetActive(true);
					m_MotionController.init(m_pMonsterData.CharacterData, true);

					m_MotionController.aniIdleMotion();
					leftMove();

					m_eMonsterState = E_MONSTER_STATE.E_ATTACK;
				}
			}

			m_MotionController.update(fElapsed);

			Attack(fElapsed);
			Die(fElapsed);

		}

		private void Idle(float fElapsed)
		{

		}

		private void Attack(float fElapsed)
		{
			if(m_eMonsterState != E_MONSTER_STATE.E_ATTACK)
				return;
		
			m_fDamageTimer -= fElapsed;
			
			// Moves a fraction fElapsed * 5 of the remaining distance toward the origin each
			// frame, undoing the knockback.
			m_MotionController.transform.localPosition = Vector3.Lerp(m_MotionController.transform.localPosition, new Vector3(0, 0, 0), fElapsed * 5f);

			if(m_fDamageTimer <= 0)
			{
				m_MotionController.aniIdleMotion();
			}
		}

		private void Die(float fElapsed)
		{
			if(!m_bLoad)
				return;

			if(m_eMonsterState != E_MONSTER_STATE.E_DIE)
				return;

			// The sprite drifts right at 1 unit per second and rises by twice m_fForce per second.
			// m_fForce drops by 0.2 on every call, so the rise turns into a fall. Each time y
			// reaches zero, the force flips and halves, giving a smaller bounce. After three
			// landings, m_nDieIndex is 3 and the unit moves to remove.
			Vector3 vPosition = m_MotionController.transform.localPosition;

			vPosition.x += 1f * fElapsed ;
			vPosition.y += m_fForce * fElapsed  * 2f;
			if(vPosition.y <= 0)
			{
				m_fForce *= -0.5f;
				vPosition.y = 0;

				m_nDieIndex += 1;
			}

			m_MotionController.transform.localPosition = vPosition;

			m_fForce -= 0.2f;

			if(m_nDieIndex > 2)
			{		
				m_eMonsterState = E_MONSTER_STATE.E_REMOVE;
				m_nDieIndex = 0;

				if(onRemoveMonsterUnit != null)
				{
					onRemoveMonsterUnit(this);
					onRemoveMonsterUnit = null;
				}
			}

		}

		/// <summary>
		/// Resets the sprite offset and hides the unit so the manager can pool it. A unit hidden
		/// here becomes active again in action once the leader comes near.
		/// </summary>
		public virtual void Remove()
		{
			m_MotionController.transform.localPosition = new Vector3(0, 0, 0);

			m_bLoad = false;
			this.gameObject.SetActive(false);

		}

		/// <summary>
		/// Releases the motion controller and references, then destroys the GameObject. The unit
		/// cannot be used afterwards.
		/// </summary>
		public void delete()
		{
		 	if(m_MotionController != null)
			{
				m_MotionController.remove();
				m_MotionController = null;
			}
		
			m_pLeaderUnit = null;

			m_pMonsterData = null;

			onDieMonsterUnit = null;
			onRemoveMonsterUnit = null;

			Destroy(this.gameObject);
		}

		public int MonsterType { get { return m_pMonsterData.MonsterType; } }
		public bool isDie()
		{
			return m_dHp <= 0d;
		}

		public double MaxHp{ get{ return m_dMaxHp; } }
		public double Hp{ get{ return m_dHp; } }
		public double Gold{ get{ return m_pMonsterData.Gold; } }
		public string MonsterName{ get{ return m_pMonsterData.Name; } }
		public string ResourceName{ get{ return m_pMonsterData.ResourceName; } }
		public int MonsterOrderIndex { get { return m_pMonsterData.MonsterOrderIndex; } }
        
		/// <summary>
		/// Data slot 9 is the boss slot. The manager fills it with a castle, stage or mini boss.
		/// </summary>
		public bool isBossMonster { get { return m_pMonsterData.MonsterOrderIndex == 9; } }
        public bool isGoldMonster { get { return m_pMonsterData.isGoldMonster; } }
        public bool isMiniMonster { get { return m_pMonsterData.isMiniBoss; } }
        public bool isStageBoss { get { return m_pMonsterData.isBoss; } }
        public bool isWaitBoss { get { return m_pMonsterData.isWaitBoss; } }

	}
}
