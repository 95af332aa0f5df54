/*
 * An elf companion that follows the main camera at an offset chosen by its data index, while its
 * inner object drifts to random nearby points. setData sets up the animation, the offset and the
 * idle AI state. setFloor resets the attack state for a new map, places the elf left of the map
 * start, faces it along the path and switches to the move state. action advances the state
 * machine, the animation and the elf data each frame. Only the elf with Index 0 attacks: once
 * settled beside the camera it follows the leader's isAttackAble flag and fires every 2 seconds.
 */
using UnityEngine;
using System;
using com.alrivex.battlecat.ai;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.game
{
	public class ElfUnit : BaseUnit
	{
		private float m_fSpeed = 2;

		public UnitAnimation m_MotionController;

		public GameObject m_Object;

		private ElfData m_pElfData;

		private HeroUnit m_pLeaderUnit;

		private StateMachine<ElfUnit> m_pStateMachine;

		private Vector3 m_vMoveDir;

		/// <summary>
		/// Local target for m_Object's drift; only its x is tested for arrival, and z stays 1.
		/// </summary>
		private Vector3 m_vFreeMovePosition;

        private MapData m_pMapData;
        private float m_fDistance;
        private bool m_bMove;

        private Vector3 m_vStartMapPosition;
        private Vector3 m_vEndMapPosition;

        private float m_fXDistance;
        private float m_fYDistance;

        /// <summary>
        /// Armed one settled frame after the leader first reports isAttackAble, and cleared when it
        /// stops; m_fAttackTimer counts toward the next attack only while armed.
        /// </summary>
        private bool m_bAttackAble;
        private float m_fAttackTimer;

        private float m_fAttackRange;

		private void Awake()
		{
			// The state machine is created here so that setData and later state changes have one
			// to use.
			if( m_pStateMachine == null ) { m_pStateMachine = new StateMachine<ElfUnit>(this); }

            m_eUnitType = E_UNIT_TYPE.E_ELF;

			m_MotionController.onEndOfFrame = onEndOfFrame;
			m_MotionController.onAttackOfFrame = onAttackOfFrame;

            // Applies data that was assigned before Awake ran.
            if (m_pElfData != null) { setData(m_pElfData); }

        }

		private void onAttackOfFrame()
		{
			// Once an attack animation reaches its attack frame, the elf goes back to the move
			// animation.
			setMoveState();
		}

		private void onEndOfFrame( E_ANIMATION eAnimation )
		{
			if( eAnimation == E_ANIMATION.E_ANIM_2 )
			{
			}
		}

		/// <param name="pElfData"></param>
        public void setData(ElfData pElfData)
		{
			m_pElfData = pElfData;
			// Without a motion controller the data is kept, but the animation, offsets and AI
			// state are left unset.
			if( m_MotionController == null ) { return; }

			m_MotionController.init( pElfData.CharacterData, false );

			rightMove();

			// Each index sits further left of the camera: Index 0 gives 0.2, Index 1 gives 1.0 and
			// Index 2 gives 1.8. Index 0 uses a height of 1.4 and every other index uses 1.5.
			m_fXDistance = 0.2f + pElfData.Index * 0.8f;
			m_fYDistance = 1.4f;

			if (pElfData.Index != 0) { m_fYDistance = 1.5f; }

			// The first drift target is drawn from a wider x range but a narrower y range than the
			// targets picked later in freeMove.
			m_vFreeMovePosition = new Vector3( UnityEngine.Random.Range( -3f, 0f ), UnityEngine.Random.Range( -0.5f, 0.5f ), 1 );

			m_pStateMachine.setCurrentState(AiElfIdle.getInstance());
		}

		public void setLeader(HeroUnit pLeaderUnit)
		{
			m_pLeaderUnit = pLeaderUnit;
		}

        public void rightMove()
        {
            // A negative x scale mirrors the sprite to face right, while leftMove keeps the scale
            // at a positive 0.3.
            transform.localScale = new Vector3(-0.3f, 0.3f, 1);
        }

        public void leftMove()
        {
            transform.localScale = new Vector3(0.3f, 0.3f, 1);
        }

		public void startPosition()
		{
			Vector3 newPosition = transform.position;

			newPosition.x = m_pLeaderUnit.transform.position.x - m_fAttackRange;

			transform.position = newPosition;
		}

		public override void setFloor( MapData pMapData, bool bStart = false)
        {
            m_pMapData = pMapData;

            // Both ends of the path are raised 0.3 in y, and the direction between them decides
            // only the facing below.
            m_vStartMapPosition = new Vector3(m_pMapData.StartPosition.x, m_pMapData.StartPosition.y + 0.3f, m_pMapData.StartPosition.z );
            m_vEndMapPosition = new Vector3(m_pMapData.EndPosition.x, m_pMapData.EndPosition.y + 0.3f, m_pMapData.EndPosition.z );

            m_vMoveDir = (m_vEndMapPosition - m_vStartMapPosition).normalized;

            m_bMove = false;

			m_bAttackAble = false;
			m_fAttackTimer = 0;

            // The elf starts 3 units left of the raised map start.
            transform.position = new Vector3(m_vStartMapPosition.x - 3, m_vStartMapPosition.y, m_vStartMapPosition.z);

            if (m_vMoveDir.x > 0) { rightMove(); }
            else { leftMove(); }

            changeMoveState();
        }

        /// <returns></returns>
        public MapData getMapData()
        {
            return m_pMapData;
        }


        /// <param name="fElapsed"></param>
        public void move(float fElapsed)
		{
			// The goal is the camera position shifted left by m_fXDistance and up by m_fYDistance,
			// and only the x gap decides whether to keep easing or to snap.
			Vector3 newPosition = StageCameraController.MainCamera.transform.position;

			newPosition.x -= m_fXDistance;
			newPosition.y += m_fYDistance;

			float fDistance = newPosition.x - transform.position.x;
			if( fDistance < 0 ) { fDistance *= -1; }
			if( fDistance > 0.01f )
			{
				// Each call covers a share of the remaining gap: at fElapsed 0.016 it moves 6.4%
				// of the distance, so the elf slows as it closes in.
				transform.position = Vector3.Lerp( transform.position, newPosition, fElapsed * 4 );
			}else
			{
				// The elf snaps once the x gap is at most 0.01, and the attack is checked only in
				// this settled case, so an elf still catching up never attacks.
				transform.position = newPosition;

				checkAttackElf( fElapsed );
            }

			freeMove( fElapsed );
        }

		private void freeMove( float fElapsed )
		{
			// Drift pauses while E_ANIM_2 is playing.
			if( m_MotionController.CurrentAnimation == E_ANIMATION.E_ANIM_2 ) { return; }

			m_Object.transform.localPosition = Vector3.Lerp( m_Object.transform.localPosition, m_vFreeMovePosition, fElapsed * 2 );
			// When close on x, a new random target is chosen with x between -2 and 0.1 and y
			// between -0.8 and 0.8.
			if( Mathf.Abs( m_Object.transform.localPosition.x - m_vFreeMovePosition.x ) < 0.05f )
			{
				m_vFreeMovePosition = new Vector3( UnityEngine.Random.Range( -2f, 0.1f ), UnityEngine.Random.Range( -0.8f, 0.8f ), 1 );
			}
		}

		private void checkAttackElf( float fElapsed )
		{
			if( m_pElfData.Index != 0 ) { return; }

			// The first frame the leader can attack only arms the flag, and timing begins on the
			// next settled frame.
			if( m_bAttackAble == false)
			{
				if( m_pLeaderUnit.isAttackAble() == true )
				{
					m_bAttackAble = true;
				}
				return;
			}else
			{
				if( m_pLeaderUnit.isAttackAble() == false )
				{
					m_bAttackAble = false;

					// Disarming leaves m_fAttackTimer as it is; only setFloor zeroes it.
					setMoveState();
				}else
				{
					m_fAttackTimer += fElapsed;
					if( m_fAttackTimer >= 2 )
					{
						// Subtracting 2 keeps the overshoot: a timer of 2.03 leaves 0.03 toward
						// the next attack.
						m_fAttackTimer -= 2;

						setAttackState();

						MessageDispatcher.getInstance().dispatchMessage( this, null, E_MESSAGETYPE.E_ATTACK_ELF_00, 0, null );
					}
				}
			}
		}

		public override void action ( float fElapsed )
		{
			// The state logic runs before the animation update, the elf data after it, and then
			// the base unit's action.
			if( m_pStateMachine != null ) { m_pStateMachine.update(fElapsed); }

			if( m_MotionController != null ) { m_MotionController.update(fElapsed); }

			if( m_pElfData != null ) { m_pElfData.action(fElapsed); }
			
			base.action(fElapsed);
		}

		/// <param name="fElapsed"></param>
		public void attack( float fElapsed )
		{
			if( m_pElfData.Index != 0 ) { return; }
		}

		public void setIdleState()
		{
			m_MotionController.aniIdleMotion();
		}

		public void setMoveState()
		{
			m_MotionController.aniMoveMotion();
		}
		
		public void setAttackState()
		{
			m_MotionController.aniNoneMotion();
			m_MotionController.aniAttackMotion();
		}

        public void changeIdleState()
        {
            m_pStateMachine.changeState(AiElfIdle.getInstance());

        }

		public void changeMoveState()
		{
			m_fSpeed = 2;
			m_pStateMachine.changeState( AiElfMove.getInstance() );
		}
		
		public void changeAttackState()
		{
			m_MotionController.aniNoneMotion();
			m_pStateMachine.changeState( AiElfAttack.getInstance() );
		}

		public override void remove()
		{
			// Teardown releases the animation first, drops the references, detaches the state
			// machine and then destroys the whole game object, so the unit must not be used
			// afterward.
			if( m_MotionController != null ) { m_MotionController.remove(); m_MotionController = null; }
			m_pElfData = null;

			m_pMapData = null;

			m_pLeaderUnit = null;

            if ( m_pStateMachine != null) { m_pStateMachine.remove(this); m_pStateMachine = null; }

            Destroy(this.gameObject);
        }
    }
}
