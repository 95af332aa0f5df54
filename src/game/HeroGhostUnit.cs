/*
 * A ghost hero summoned by a skill to strike one monster, driven by a string state that moves from
 * Wait to Appear, Attack, Disappear and back to Wait. setSkillData derives the hit interval and
 * the damage per hit. setTarget places the ghost above the monster, makes it transparent and
 * activates it. Each action call fades it in and slides it down while appearing, hits at the
 * skill's rate while attacking, and fades it out and raises it while disappearing. A dead or
 * missing target starts the disappearance, and wait hides the object at once.
 */
using System.Collections;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.message;
using UnityEngine;

namespace com.alrivex.battlecat.game
{
	public class HeroGhostUnit : BaseUnit
	{
		public UnitAnimation m_HeroMotionController;

		private CharacterData m_pCharacterData;

		private MonsterUnit m_pTargetUnit;

		private Vector3 m_vTargetPosition;

		private HeroSkillData m_pSkillData;

		private string m_szState = "Wait";

		private int m_nAttackCount;

		private float m_fAttackTimer;

		private float m_fSkillTimer;

		private double m_dAttackDamage;

		private void Awake()
		{
			m_HeroMotionController.onEndOfFrame = onEndOfFrame;
		}

		private void Start()
		{
			// The character comes from a fixed entry of the character list, and the coroutine then
			// sets up the animation at depth 1000, facing left.
			m_pCharacterData = GameDataManager.getInstance().characterDataManager.CharacterList[131];

			StartCoroutine(StartUnit());
		}

		public void setSkillData( HeroSkillData pSkillData )
		{
			m_pSkillData = pSkillData;

			// Value(1) is the number of hits per second: a value of 4 gives an interval of 0.25
			// seconds.
			m_fAttackTimer = 1.0f / m_pSkillData.Value(1);
			m_nAttackCount = 0;
			m_fSkillTimer = 0;

			float fRate = 1 + GameDataManager.getInstance().treasureDataManager.TreasureList[4].Value * 0.01f;
			// Damage is the hero's attack times Value(2) percent times the treasure bonus, rounded
			// up: an attack of 1000, a Value(2) of 150 and a treasure value of 20 give ceil(1000 ×
			// 1.5 × 1.2) = 1800.
			m_dAttackDamage = System.Math.Ceiling( GameDataManager.getInstance().heroDataManager.Attack * ( m_pSkillData.Value(2) * 0.01f ) * fRate );
		}

		public void endSkillData()
		{
			m_pSkillData = null;
			m_pTargetUnit = null;
		}

        public void rightMove()
        {
            transform.localScale = new Vector3(m_HeroMotionController.Scale * -1, m_HeroMotionController.Scale, 1);
        }

        public void leftMove()
        {
            transform.localScale = new Vector3(m_HeroMotionController.Scale, m_HeroMotionController.Scale, 1);
        }


        /// <returns></returns>
        private IEnumerator StartUnit()
		{
			if( m_HeroMotionController == null ) { yield return null; }

			m_HeroMotionController.init( m_pCharacterData, false );
			m_HeroMotionController.setDepth(1000);

			leftMove();
		}

		public void setTarget( MonsterUnit pTarget )
		{
			// Retargeting the same monster returns early, so an ongoing attack is not restarted.
			if( m_pTargetUnit == pTarget ) { return; }

			m_pTargetUnit = pTarget;

			m_HeroMotionController.Alpha = 0;
			m_vTargetPosition = m_pTargetUnit.transform.position;
			m_vTargetPosition.x += 0.7f;

			Vector3 position = transform.position;
			// The ghost starts 0.7 right of and 0.5 above the monster. Appear then lowers it at 3
			// per second to the monster's height, which takes about 0.17 seconds, while alpha
			// climbs at 2 per second.
			position.x = pTarget.transform.position.x + 0.7f;
			position.y = pTarget.transform.position.y + 0.5f;

			transform.position = position;

			m_HeroMotionController.aniIdleMotion();

			m_szState = "Appear";

			gameObject.SetActive( true );
		}

		public void wait()
		{
			m_szState = "Wait";	

			gameObject.SetActive( false );
		}

		public void disappear()
		{
			// Without skill data nothing happens, and the ghost keeps its current state.
			if( m_pSkillData == null ) { return; }

			if( m_szState == "Disappear" ) { return; }

			m_HeroMotionController.aniIdleMotion();

			m_szState = "Disappear";

			// Raising the goal by 0.5 makes the ghost climb back up as it fades.
			m_vTargetPosition.y += 0.5f;
		}

		private void onEndOfFrame( E_ANIMATION eAnimation )
		{
			if( eAnimation == E_ANIMATION.E_ANIM_2 )
			{
				// When E_ANIM_2 finishes, switching to idle and then to attack restarts the attack
				// motion.
				m_HeroMotionController.aniIdleMotion();
				m_HeroMotionController.aniAttackMotion();
			}
		}

		public override void action(float fElapsed)
		{
			// In Wait nothing updates, not even base.action.
			if( m_szState == "Wait" ) { return; }

			if( m_szState.Equals("Disappear") == false )
			{
				if( m_pTargetUnit == null || m_pTargetUnit.isDie() )
				{
					disappear();
				}
			}

			if( m_HeroMotionController != null ) { m_HeroMotionController.update(fElapsed); }

			if( m_szState.Equals("Appear") )
			{
				m_HeroMotionController.Alpha += 2 * fElapsed;

				Vector3 position = transform.position;
				position.y -= 3*fElapsed;
				if ( position.y <= m_vTargetPosition.y )
				{
					position.y = m_vTargetPosition.y;

					m_szState = "Attack";
					m_HeroMotionController.aniAttackMotion();
				}

				transform.position = position;
			}else
			if( m_szState.Equals("Disappear") )
			{
				m_HeroMotionController.Alpha -= 2 * fElapsed;

				Vector3 position = transform.position;
				position.y += 3*fElapsed;
				if (transform.position.y >= m_vTargetPosition.y)
				{
					position.y = m_vTargetPosition.y;

					m_szState = "Wait";
					m_HeroMotionController.Alpha = m_HeroMotionController.Alpha;
				}

				transform.position = position;
			}else
			if( m_szState.Equals("Attack") )
			{
				m_HeroMotionController.aniAttackMotion();

				if( m_pSkillData != null )
				{
					m_fSkillTimer += fElapsed;

					// nTimes is how many intervals have passed in the current second, and its
					// difference from m_nAttackCount is the number of hits still owed. A long
					// frame therefore deals several hits at once: with an interval of 0.25, a
					// count of 1 and a timer of 0.6, nTimes is 2 and one hit lands.
					int nTimes = (int)(m_fSkillTimer / m_fAttackTimer);
					if ( nTimes != m_nAttackCount )
					{
						for( int i=nTimes - m_nAttackCount; i>0; i-- )
						{
							MessageDispatcher.getInstance().dispatchMessage( this, m_pTargetUnit, E_MESSAGETYPE.E_GHOST_SKILL_ATTACK, 0, null );

							m_pTargetUnit.damage( m_dAttackDamage );

							GameEffectManager.instance.getEffect( E_EFFECT_TYPE.E_NORMAL_DAMAGE, new Vector3( 130, 180 ), m_dAttackDamage );
						}

						m_nAttackCount = nTimes;
					}

					// The count restarts every second, while the timer keeps its overshoot past 1.
					if ( m_fSkillTimer >= 1 )
					{
						m_fSkillTimer -= 1;
						m_nAttackCount = 0;
					}
				}
			}

			base.action( fElapsed );
		}

		public void removeUnit()
		{
			m_HeroMotionController.remove();
		}
	}
}
