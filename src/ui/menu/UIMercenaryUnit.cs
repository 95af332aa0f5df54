/*
 * Plays a small decorative mercenary in the menu that wanders left and right on its own. A state
 * machine switches between move, idle and attack singletons, which call back into move, idle and
 * attack here. Each finished move picks idle or attack at random, and each idle or attack timer of
 * 2 to 4 seconds picks one of the other two states. Nothing runs until active has been called.
 */
using UnityEngine;
using UnityEngine.UI;


using com.alrivex.battlecat.ai;


namespace com.alrivex.battlecat.ui.menu
{
	public class UIMercenaryUnit : MonoBehaviour
	{
		/// <summary>
		/// Only set to "stand", "idle" or "attack" here and never read in this class.
		/// </summary>
		private string m_szAnimMotion = "stand";
		private StateMachine<UIMercenaryUnit> m_pStateMachine;
		private Vector3 m_vMoveGoalPosition;
		private Vector3 m_vDirection;
		
		private float m_fIdleTime;
		private float m_fAttackTime;
		private bool m_bActive;

		// Use this for initialization
		void Awake () {
			m_pStateMachine = new StateMachine<UIMercenaryUnit>( this );
		}
		void Start()
		{
			
		}

		/// <summary>
		/// The first walk always heads to x = -300 facing right (positive x scale). Only x changes,
		/// so the direction is ±1 on x, or zero when the unit already stands there.
		/// </summary>
		public void active()
		{
			this.gameObject.SetActive(true);
			m_bActive = true;
			m_vMoveGoalPosition = transform.localPosition;
			m_vMoveGoalPosition.x = -300.0f;

			transform.localScale = new Vector3( 0.4f , 0.4f , 1.0f );
			
			m_vDirection = Vector3.Normalize( m_vMoveGoalPosition - transform.localPosition );
			
			// 상태 초기화
			m_pStateMachine.setCurrentState( UIMercenaryAiMove.getInstance() );
		}

		public void aniIdleMotion()
		{
			int iRandom = Random.Range( 0 , 3 );
			
			m_szAnimMotion = "idle";
		}
		
		// 공격 모션.
		public void aniAttackMotion( float fTimeScale = 1.0f )
		{
			m_szAnimMotion = "attack";
		}

		public void setStateIdle()
		{
			m_fIdleTime = Random.Range( 2.0f , 4.0f );
			
			m_pStateMachine.changeState( UIMercenaryAiIdle.getInstance() );
		}

		public void setStateMove()
		{
			// The goal is picked at random between -300 and 60. A negative x scale mirrors the
			// unit to face left when the goal lies to its left.
			float fGoalPosition_X = Random.Range( -300.0f , 60.0f );
			m_vMoveGoalPosition = transform.localPosition;
			
			if( m_vMoveGoalPosition.x <= fGoalPosition_X )
				transform.localScale = new Vector3( 0.4f , 0.4f , 1.0f );
			else
				transform.localScale = new Vector3( -0.4f , 0.4f , 1.0f );
			
			m_vMoveGoalPosition.x = fGoalPosition_X;
			m_vDirection = Vector3.Normalize( m_vMoveGoalPosition - transform.localPosition );
			
			m_pStateMachine.changeState( UIMercenaryAiMove.getInstance() );
		}

		public void setStateAttack()
		{
			m_fAttackTime = Random.Range( 2.0f , 4.0f );
			
			m_pStateMachine.changeState( UIMercenaryAiAttack.getInstance() );
		}

		public void move()
		{
			// Moves at 60 local units per second. At deltaTime 0.016 a step is 0.96, and any
			// remaining distance of 0.96 or less snaps the unit onto the goal.
			float Speed = Time.deltaTime * 60.0f;
			Vector3 vPos = transform.localPosition;
			vPos.x = vPos.x + m_vDirection.x * Speed;
			
			if( Mathf.Abs(m_vMoveGoalPosition.x - vPos.x) <= Speed )
			{
				transform.localPosition = m_vMoveGoalPosition;
				
				// Random.Range with int arguments excludes the upper bound, so this returns 0 or
				// 1, an even choice.
				int iRand = Random.Range( 0 , 2 );
				if( iRand == 0 )
					setStateIdle();
				else
					setStateAttack();
			}
			else
			{
				transform.localPosition = vPos;
			}
		}

		public void idle()
		{
			m_fIdleTime -= Time.deltaTime;
			
			if( m_fIdleTime <= 0.0f )
			{
				int iRand = Random.Range( 0 , 2 );
				if( iRand == 0 )
					setStateAttack();
				else
					setStateMove();
			}
		}

		public void attack()
		{
			m_fAttackTime -= Time.deltaTime;
			
			if( m_fAttackTime <= 0.0f )
			{
				int iRand = Random.Range( 0 , 2 );
				if( iRand == 0 )
					setStateIdle();
				else
					setStateMove();
			}
		}


		public void Update()
		{
			if( !m_bActive )
				return;
			
			if( m_pStateMachine != null )
			{
				// The state machine receives 0 as elapsed time; the states here read
				// Time.deltaTime themselves.
				m_pStateMachine.update( 0.0f );
			}
		}
	}
}
