/*
 * Moves a single hero along a map floor, holds it at a fixed range in front of a monster target,
 * and reacts to taps and animation-end events. Each frame, action advances a state machine whose
 * AI state is switched by the change*State methods. move, moveTargetBack, moveMiniBossClear,
 * startMotion and attack are public per-frame steps that take the elapsed time. m_eHeroState
 * tracks WAIT, MOVE, ATTACK_ABLE and ATTACK separately from the AI state, and it decides whether a
 * tap starts an attack. Outcomes go out through MessageDispatcher messages (find monster, next
 * chapter, boss stage, stage clear) and through the onAttackAble callback.
 */
using UnityEngine;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ai;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.game
{
	public class HeroUnit : BaseUnit
	{
	    public UnitAnimation m_HeroMotionController;
	    /// <summary>
	    /// Callback that receives true when the hero settles in attack range of a live target and
	    /// false whenever it loses one; every call site checks it for null first.
	    /// </summary>
	    public onAttackAble onAttackAble;
        /// <summary>
        /// Hero-level phase, kept apart from the AI state: touchActiveUnit starts an attack only in
        /// ATTACK_ABLE, and the end of E_ANIM_0 drops back to WAIT only from ATTACK.
        /// </summary>
        private E_HERO_STATE m_eHeroState;
		private Vector3 m_vMoveDir;
        /// <summary>
        /// Tap bonus added to move speed: each tap that does not start an attack adds 1, up to 4,
        /// and action takes 0.25 off per call.
        /// </summary>
        private float m_fTouchSpeed;
        /// <summary>
        /// Smoothed copy of m_fTouchSpeed: move closes half the gap on each call, so with
        /// m_fTouchSpeed held at 4 it goes 0, 2, 3, 3.5.
        /// </summary>
        private float m_fTmpTouchSpeed;
        private MapData m_pMapData;
		private HeroUnit m_pLeaderUnit;
		private float m_fDistance;
        private bool m_bMove;
        private MonsterUnit m_pTarget;
        private HeroData m_pData;
        /// <summary>
        /// Horizontal gap kept between the hero and its target; setData and changeData set it to
        /// 0.6.
        /// </summary>
        private float m_fAttackRange;
        private StateMachine<HeroUnit> m_pStateMachine;
        private HeroDataManager m_pHeroDataManager;

        /// <summary>
        /// Counter read by startMotion; changeStartMotion resets it to 0.
        /// </summary>
        private float m_fWaitTimer;


        /// <summary>
        /// Builds the state machine if it is missing. setData repeats the same guard, so only one
        /// machine is built whichever runs first.
        /// </summary>
        private void Awake()
        {
            if (m_pStateMachine == null)
            {
                m_pStateMachine = new StateMachine<HeroUnit>(this);
            }
            m_eUnitType = E_UNIT_TYPE.E_HERO;
            m_eHeroState = E_HERO_STATE.E_WAIT;
            m_HeroMotionController.onEndOfFrame = onEndOfFrame;
        }

        /// <summary>
        /// When E_ANIM_2 finishes, the hero returns to the idle motion and becomes ATTACK_ABLE
        /// again. When E_ANIM_0 finishes while ATTACK, it drops to WAIT. Both paths then run
        /// checkTargetAlive, so a target killed meanwhile is handled at once.
        /// </summary>
        private void onEndOfFrame(E_ANIMATION eAnimation)
        {
            if (eAnimation == E_ANIMATION.E_ANIM_2)
            {
                m_HeroMotionController.aniIdleMotion();
                m_eHeroState = E_HERO_STATE.E_ATTACK_ABLE;
                checkTargetAlive();
            }
            else if (eAnimation == E_ANIMATION.E_ANIM_0)
            {
                if (m_eHeroState == E_HERO_STATE.E_ATTACK)
                {
                    m_eHeroState = E_HERO_STATE.E_WAIT;

                    checkTargetAlive();
                }
            }
        }

        /// <summary>
        /// First-time setup: stores the data, caches the hero data manager used for move speed,
        /// loads the character into the animation at depth 20 and starts in the idle AI state.
        /// changeData relies on the manager and state machine set up here.
        /// </summary>
        public void setData(HeroData pData)
        {
            m_pData = pData;
            m_pHeroDataManager = GameDataManager.getInstance().heroDataManager;

            m_HeroMotionController.init(pData.CharacterData, false);

            m_HeroMotionController.setDepth(20);

            if (m_pStateMachine == null)
            {
                m_pStateMachine = new StateMachine<HeroUnit>(this);
            }
            m_fAttackRange = 0.6f;

            m_pStateMachine.setCurrentState(AiHeroIdle.getInstance());

        }

        /// <summary>
        /// Swaps the character without recreating the unit. The load-complete hook replays the
        /// current animation once the new resources arrive. The state machine keeps its state and
        /// is refreshed, then range is checked again; if the target is already dead, a new one is
        /// requested.
        /// </summary>
        public void changeData(HeroData pData)
        {
            m_pData = pData;


            m_HeroMotionController.onUnitResourceLoadComplete = onUnitResourceLoadComplete;

            m_HeroMotionController.init(pData.CharacterData, false);

            m_HeroMotionController.setDepth(20);
            m_fAttackRange = 0.6f;
            m_pStateMachine.refreashState();

            checkAttackAble();

            if (m_pTarget != null && m_pTarget.isDie() == true)
            {
                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_FIND_MONSTER_HERO, 0, null);
            }

            m_HeroMotionController.onEndOfFrame = onEndOfFrame;
        }

        private void onUnitResourceLoadComplete()
        {
            m_HeroMotionController.changeAnimation(m_HeroMotionController.CurrentAnimation);
        }

        /// <summary>
        /// A null target reports not-attackable and resumes moving. For a waiting boss, the hero
        /// backs up if it has already passed the standing spot at target x minus range; otherwise
        /// checkAttackAble chooses between attacking and moving.
        /// </summary>
        public void setTarget(MonsterUnit pTarget)
        {
            
            m_pTarget = pTarget;

            if (m_pTarget == null)
            {
                if (onAttackAble != null)
                {
                    onAttackAble(false);
                }
                changeMoveState();
                return;
            }

            Vector3 vTemp = this.transform.position;

            if (m_pTarget.isWaitBoss == true)
            {
                // Example: a boss at x 5.0 with range 0.6 gives a spot at 4.4, so a hero at 4.8
                // must walk back.
                if (m_pTarget.transform.position.x - m_fAttackRange < vTemp.x)
                {
                    changeTargetBackMoveState();
                    return;
                }
            }
          
            checkAttackAble();
        }

        /// <summary>
        /// Chooses between attack and move and reports the result through both onAttackAble and the
        /// return value. Without a target it also asks for one through E_FIND_MONSTER_HERO; a dead
        /// target only returns false and leaves the AI state unchanged.
        /// </summary>
        public bool checkAttackAble()
        {
            if (m_pTarget == null)
            {
                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_FIND_MONSTER_HERO, 0, null);
                if (onAttackAble != null)
                {
                    onAttackAble(false);
                }
                return false;
            }

            if (m_pTarget.isDie() == true)
            {
                if (onAttackAble != null)
                {
                    onAttackAble(false);
                }
                return false;
            }

            // Signed gap along x only, so any target at most 0.6 ahead, or any target behind,
            // counts as in range. Example: target 5.0 and hero 4.5 give 0.5, so the hero attacks.
            float fSize = m_pTarget.transform.position.x - this.transform.position.x;

            if (fSize <= m_fAttackRange)
            {
                changeAttackState();

                if (onAttackAble != null)
                {
                    onAttackAble(true);
                }
                return true;
            }
            changeMoveState();
            
            if (onAttackAble != null)
            {
                onAttackAble(false);
            }
            return false;
        }
		/// <summary>
		/// Places this unit fDistance behind the leader on x, at the leader's height, with z fixed
		/// at 1.
		/// </summary>
		public void setLeader(HeroUnit pLeaderUnit, float fDistance)
		{
			m_pLeaderUnit = pLeaderUnit;
			m_fDistance = fDistance;
            this.transform.position = new Vector3(m_pLeaderUnit.transform.position.x - fDistance, m_pLeaderUnit.transform.position.y,1);
		}


        public void setLeaderUnit()
        {
            m_bLeader = true;
        }

        /// <summary>
        /// Facing is set by mirroring the x scale, sized by the animation's Scale: negative faces
        /// right, positive faces left.
        /// </summary>
        public void rightMove()
        {
            this.transform.localScale = new Vector3(m_HeroMotionController.Scale * -1, m_HeroMotionController.Scale, 1);
        }

        public void leftMove()
        {
            this.transform.localScale = new Vector3(m_HeroMotionController.Scale, m_HeroMotionController.Scale, 1);
        }

        /// <summary>
        /// Places the hero at the floor's start and faces it toward the end. It starts idle when
        /// bStart is true and moving otherwise. A floor whose start equals its end gives a zero
        /// direction, and move then does nothing.
        /// </summary>
        public override void setFloor(MapData pMapData, bool bStart = false)
		{
            m_pMapData = pMapData;

			m_vMoveDir = (pMapData.EndPosition - pMapData.StartPosition).normalized;

			m_bMove = false;

			if (m_vMoveDir.x > 0)
			{
                rightMove();
			}
			else
			{
                leftMove();
            }

            gameObject.transform.position = m_pMapData.StartPosition;

            if (bStart == true)
            {
                changeIdleState();
            }
            else
            {
                changeMoveState();
            }
        }

        public MapData getMapData()
        {
            return m_pMapData;
        }

        /// <summary>
        /// Fade-in step: adds 0.03 alpha per call and switches to moving once alpha reaches 1,
        /// which takes 34 calls from 0.
        /// </summary>
        public void startMotion(float fElapsed)
        {
            m_fWaitTimer++;
            if (m_fWaitTimer < 1)
            {
                return;
            }
            if (m_HeroMotionController.Alpha < 1)
            {
                m_HeroMotionController.Alpha += 0.03f;
            }
            else
            {
                changeMoveState();
            }
        }

        public MonsterUnit getTarget
        {
            get
            {
                return m_pTarget;
            }
        }

        /// <summary>
        /// Per-frame walk. While no target is in range, the hero advances along the floor direction
        /// at base speed plus the smoothed tap bonus; when one is in range, its x is pinned to
        /// target x minus range. A zero direction means the end was reached, so the hero stays put.
        /// </summary>
        public void move(float fElapsed)
        {
            if (m_vMoveDir.Equals(Vector3.zero))
            {
                return;
            }
            bool bAttackAble = checkAttackAble();


            // Smoothing runs on every call, whether the hero is walking or pinned to a target.
            m_fTmpTouchSpeed += (0.5f * (m_fTouchSpeed - m_fTmpTouchSpeed));


            Vector3 vTmpMaoveDir = gameObject.transform.position;
            if (bAttackAble == false)
            {
                // Caps the step at 0.025 s. Example: speed 2, bonus 1 and elapsed 0.05 move the
                // hero 3 × 0.025 = 0.075.
                if (fElapsed >= 0.025f)
                {
                    vTmpMaoveDir += m_vMoveDir * (m_pHeroDataManager.MoveSpeed + m_fTmpTouchSpeed) * 0.025f;
                }
                else
                {
                    vTmpMaoveDir += m_vMoveDir * (m_pHeroDataManager.MoveSpeed + m_fTmpTouchSpeed) * fElapsed;
                }
                

                // At the floor end, the hero snaps to the end point and the direction is zeroed so
                // later calls return early, which means the next chapter is announced only once.
                if (vTmpMaoveDir.x >= m_pMapData.EndPosition.x)
                {

                    vTmpMaoveDir = m_pMapData.EndPosition;
                    m_vMoveDir = Vector3.zero;
                    gameObject.transform.position = vTmpMaoveDir;
                    MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_NEXT_CHAPTER_HERO, 0, null);
                    return;
                }
            }
            else
            {
                vTmpMaoveDir.x = m_pTarget.transform.position.x - m_fAttackRange;
            }
            gameObject.transform.position = vTmpMaoveDir;
        }

        /// <summary>
        /// Slides left at 10 units per second until it reaches target x minus range, then clamps
        /// there and enters attack. Example: hero 5.0, boss 4.0, elapsed 0.02 moves to 4.8; the
        /// hero stops at 3.4.
        /// </summary>
        public void moveTargetBack(float fElapsed)
        {
            if (m_pTarget == null)
            {
                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_FIND_MONSTER_HERO, 0, null);
                return;
            }

           
            Vector3 vTmpMaoveDir = gameObject.transform.position;

            vTmpMaoveDir.x -= 10 * fElapsed;
            


            if(vTmpMaoveDir.x <= m_pTarget.transform.position.x - m_fAttackRange)
            {
                vTmpMaoveDir.x = m_pTarget.transform.position.x - m_fAttackRange;
                changeAttackState();


                if (onAttackAble != null)
                {
                    onAttackAble(true);
                }
            }


            gameObject.transform.position = vTmpMaoveDir;
        }


        /// <summary>
        /// Walks right at base speed (no tap bonus) to the target's x, then idles, clears the
        /// target and direction, and sends E_BOSS_STAGE. With no target, it sends the message at
        /// once.
        /// </summary>
        public void moveMiniBossClear(float fElapsed)
        {
            if (m_pTarget == null)
            {
                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_BOSS_STAGE, 0, null);
                return;
            }


            Vector3 vTmpMaoveDir = gameObject.transform.position;

            vTmpMaoveDir.x += m_pHeroDataManager.MoveSpeed * fElapsed;

            if (vTmpMaoveDir.x >= m_pTarget.transform.position.x)
            {

                changeIdleState();
                m_vMoveDir = Vector3.zero;

                vTmpMaoveDir.x = m_pTarget.transform.position.x;
                m_pTarget = null;

                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_BOSS_STAGE, 0, null);
                return;
            }
            gameObject.transform.position = vTmpMaoveDir;
        }

        /// <summary>
        /// If the hero is ATTACK_ABLE and E_ANIM_2 is not already playing, the tap starts an
        /// attack. Otherwise it raises the tap bonus by 1, capped at 4.
        /// </summary>
        public void touchActiveUnit()
        {

            if (m_eHeroState.Equals(E_HERO_STATE.E_ATTACK_ABLE) == true)
            {
                if (m_HeroMotionController.CurrentAnimation.Equals(E_ANIMATION.E_ANIM_2) == false)
                {
                    m_eHeroState = E_HERO_STATE.E_ATTACK;
                    m_HeroMotionController.aniAttackMotion();

                    return;
                }
            }
            m_fTouchSpeed++;
            if (m_fTouchSpeed >= 4)
            {
                m_fTouchSpeed = 4;
            }

        }

		/// <summary>
		/// Only checks whether the target died; attacks themselves start from touchActiveUnit.
		/// </summary>
		public void attack(float fElapsed)
		{
            if (m_eHeroState == E_HERO_STATE.E_ATTACK_ABLE)
            {
                checkTargetAlive();
            }
      
		}

      /// <summary>
      /// A live target changes nothing. A dead mini monster starts the mini-boss clear walk and
      /// stays as target so moveMiniBossClear can walk to its x. A stage boss is cleared and
      /// triggers E_STAGE_CLEAR. Anything else, including no target, asks for a new target.
      /// </summary>
      private void checkTargetAlive()
        {

            if (m_pTarget != null && m_pTarget.isDie() == false)
            {
                return;
            }

            setIdleState();

            if (m_pTarget != null && m_pTarget.isMiniMonster == true)
            {
                changeClearMiniBossState();

                return;
            }
            else if(m_pTarget != null && m_pTarget.isStageBoss == true)
            {
                m_pTarget = null;
                changeIdleState();

                if (onAttackAble != null)
                {
                    onAttackAble(false);
                }

                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_STAGE_CLEAR, 0, null);

            }
            else
            {
                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_FIND_MONSTER_HERO, 0, null);
            }

           
        }

        /// <summary>
        /// Per frame: AI state first, then the animation, then the tap bonus decays by 0.25 toward
        /// 0, and last the base unit update.
        /// </summary>
        public override void action(float fElapsed)
        {

            if (m_pStateMachine != null)
            {
                m_pStateMachine.update(fElapsed);
            }

            if (m_HeroMotionController != null)
            {
                m_HeroMotionController.update(fElapsed);
            }


            if (m_fTouchSpeed > 0)
            {
                m_fTouchSpeed -= 0.25f;
            }
            else
            {
                m_fTouchSpeed = 0;
            }
            base.action(fElapsed);
        }

        /// <summary>
        /// True only for a live target while the hero is ATTACK_ABLE or ATTACK.
        /// </summary>
        public bool isAttackAble()
        {
            if (m_pTarget == null || m_pTarget.isDie() == true)
            {
                return false;
            }

            if (m_eHeroState != E_HERO_STATE.E_ATTACK_ABLE && m_eHeroState != E_HERO_STATE.E_ATTACK)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Releases only the animation resources and keeps the unit for changeData.
        /// </summary>
        public void removeUnit()
        {
            m_HeroMotionController.remove();
        }

        /// <summary>
        /// Full teardown: releases the animation, drops references and callbacks, detaches from the
        /// state machine, then destroys the game object.
        /// </summary>
        public override void remove()
        {
            if (m_HeroMotionController != null)
            {
                m_HeroMotionController.remove();
                m_HeroMotionController = null;
            }
            m_HeroMotionController = null;
            onAttackAble = null;
            m_pMapData = null;
            m_pLeaderUnit = null;
            m_pTarget = null;
            if (m_pStateMachine != null)
            {
                m_pStateMachine.remove(this);
                m_pStateMachine = null;
            }
            Destroy(gameObject);
        }

        public void setIdleState()
        {
            m_HeroMotionController.aniIdleMotion();
        }

        public void setMoveState()
        {
            m_HeroMotionController.aniMoveMotion();
        }

        /// <summary>
        /// The attack state shows the idle pose; the attack motion is played from touchActiveUnit.
        /// </summary>
        public void setAttackState()
        {
            m_HeroMotionController.aniIdleMotion();
        }

        public void changeIdleState()
        {
            m_pStateMachine.changeState(AiHeroIdle.getInstance());
            m_eHeroState = E_HERO_STATE.E_WAIT;
        }

        /// <summary>
        /// Starts stage-change loading, switches to the mini-boss clear AI state and reports
        /// not-attackable.
        /// </summary>
        public void changeClearMiniBossState()
        {
            SceneChanger.instance.StartStageChangeLoading();
            m_pStateMachine.changeState(AiHeroClearMiniBoss.getInstance());
            m_eHeroState = E_HERO_STATE.E_MOVE;
            if(onAttackAble != null)
            {
                onAttackAble.Invoke(false);
            }
            
        }

        public void setAlpha(float fAlpha)
        {
            m_HeroMotionController.Alpha = fAlpha;
        }

        public void changeMoveState()
        {
            
            
            m_pStateMachine.changeState(AiHeroMove.getInstance());
            m_eHeroState = E_HERO_STATE.E_MOVE;

        }

        public void changeStartMotion()
        {
            m_fWaitTimer = 0;

            m_pStateMachine.changeState(AiHeroStartMotion.getInstance());
            m_eHeroState = E_HERO_STATE.E_MOVE;
        }

        /// <summary>
        /// Clears the animation, enters the attack AI state and lets taps attack.
        /// </summary>
        public void changeAttackState()
        {

            m_HeroMotionController.aniNoneMotion();
            m_pStateMachine.changeState(AiHeroAttack.getInstance());
            m_eHeroState = E_HERO_STATE.E_ATTACK_ABLE;
        }

        /// <summary>
        /// Reports not-attackable, plays the move motion and switches to the back-move AI state.
        /// </summary>
        public void changeTargetBackMoveState()
        {
            if (onAttackAble != null)
            {
                onAttackAble(false);
            }

            m_HeroMotionController.aniMoveMotion();
            m_pStateMachine.changeState(AiHeroBackMove.getInstance());
            m_eHeroState = E_HERO_STATE.E_MOVE;
        }

        /// <summary>
        /// Speed including the smoothed tap bonus; moveMiniBossClear uses only the base value.
        /// </summary>
        public float MoveSpeed
        {
            get
            {
               return m_pHeroDataManager.MoveSpeed + m_fTmpTouchSpeed;
            }
        }

        /// <summary>
        /// This and the next two state changes are empty and have no effect.
        /// </summary>
        public void changeDeadState()
        {

        }

        public void changeEndState()
        {
        }

        public void changeStartState()
        {
        }

	}
}
