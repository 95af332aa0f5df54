/*
 * Drives one mercenary that follows the hero leader along a stage and fights the leader's target.
 * Its MercenaryData switches it on and off through the join and Stern events, and setFloor places
 * it on a map. action ticks a StateMachine whose state is switched by the change*State methods,
 * while the set*State methods pick the animation and the step point m_vAttackMove. The public
 * per-frame steps walk with the leader, close in on and back off from a target, or leave the
 * stage. A hit is applied from the animation's attack-frame callback, and stage events are
 * reported through MessageDispatcher.
 */
using com.alrivex.battlecat.ai;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game.unit;
using com.alrivex.battlecat.message;
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class MercenaryUnit : BaseUnit
    {
        /// <summary>
        /// Unit direction from map start to end. It is zero once the end is reached or when leaving
        /// without a map, and then move returns early.
        /// </summary>
        private Vector3 m_vMoveDir;
        /// <summary>
        /// Step speed for attack steps, joining and leaving. changeMoveState sets 2, while
        /// changeStartState and changeEndState set 5. Ordinary following uses the leader's
        /// MoveSpeed instead.
        /// </summary>
        private float m_fSpeed = 2f;
        [HideInInspector]
        public UnitAnimation m_MotionController;

        private MapData m_pMapData;
        private HeroUnit m_pLeaderUnit;
        private MonsterUnit m_pTarget;
        public onChangeMercenaryUnit onChangeMercenaryUnit;
        private MercenaryData m_pMercenaryData;
        /// <summary>
        /// Seconds left before the next forward attack step; attackCheckDelay counts it down.
        /// </summary>
        private float m_fAttackDelay;
        /// <summary>
        /// Distance kept behind the target while fighting. It starts as the follow gap and is
        /// raised to the animation's AttackRange if that is larger.
        /// </summary>
        private float m_fAttackRange;
        public static float ATTACK_DELAY = 1f;
        private bool m_bAttackWait;
        /// <summary>
        /// Target point of the current forward or backward attack step.
        /// </summary>
        private Vector3 m_vAttackMove;
        /// <summary>
        /// Seconds since the last hit landed or the unit went idle. The next hit deals Attack times
        /// this value.
        /// </summary>
        private float m_fAttackTime;

        // 전진 거리
        private float m_fDistance;

        private Vector3 m_vStartMapPosition;
        private Vector3 m_vEndMapPosition;

        /// <summary>
        /// Created in Awake. remove releases it and sets it to null, after which action skips it.
        /// </summary>
        private StateMachine<MercenaryUnit> m_pStateMachine;

        public MercenaryUnit()
            : base()
        {
        }

        /// <summary>
        /// Hooks the animation's end-of-frame and attack-frame callbacks to this unit. The state
        /// machine is created only if none exists yet.
        /// </summary>
        private void Awake()
        {
            if (m_pStateMachine == null)
            {
                m_pStateMachine = new StateMachine<MercenaryUnit>(this);
            }

            m_eUnitType = E_UNIT_TYPE.E_MERCENARY;

            m_MotionController.onEndOfFrame = onEndOfFrame;
            m_MotionController.onAttackOfFrame = onAttackOfFrame;
        }

        private void onAttackOfFrame()
        {
            // Damage grows with the time since the last hit: Attack 10 after 1.5 s of approach and
            // waiting deals 15. The timer is then zeroed.
            m_pTarget.damage(m_pMercenaryData.Attack * m_fAttackTime);
            m_fAttackTime = 0;
        }

        private void onEndOfFrame(E_ANIMATION eAnimation)
        {
            // When the E_ANIM_2 animation finishes, the unit starts stepping back from the target.
            if (eAnimation == E_ANIMATION.E_ANIM_2)
            {
                changeAttackBackState();
            }
        }

        public void setData(MercenaryData pMercenaryData, float fAttackDistance)
        {
            m_pMercenaryData = pMercenaryData;

            m_MotionController.init(m_pMercenaryData.CharacterData, false);
            // These subscriptions are undone in remove; otherwise the data would keep calling into
            // a destroyed unit.
            m_pMercenaryData.onChangeJoinMercenaryData += onChangeJoinMercenaryData;
            m_pMercenaryData.onMercenaryStern += onMercenaryStern;
        }

        private void onMercenaryStern(bool bStern)
        {
            // Ignored while not joined; onChangeJoinMercenaryData applies the colour again on the
            // next join.
            if (m_pMercenaryData.isJoin == false)
            {
                return;
            }

            if (m_pMercenaryData.isStern == true)
            {
                // The isStern flag on the data decides the tint: black while it is set, white
                // otherwise.
                m_MotionController.setColor(new Color(0, 0, 0));
            }
            else
            {
                m_MotionController.setColor(new Color(1, 1, 1));
            }
        }

        public void onChangeJoinMercenaryData(MercenaryData pData)
        {
            if (pData.isJoin)
            {
                gameObject.SetActive(true);

                m_pStateMachine.setCurrentState(AiMercenaryIdle.getInstance());

                // 용병이 합류되면 함수
                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_CURRENT_CHAPTER_MERCENARY, 0, null);

                // The follow gap and the attack range both start at 1 plus 0.3 per join slot.
                // joinIndex 2 gives 1.6, so later joiners trail further behind the leader.
                m_fAttackRange = m_fDistance = ((1f + pData.joinIndex * 0.3f));


                // The range widens to the animation's reach, but the follow gap stays. With an
                // AttackRange of 2.0 the unit fights from 2.0 yet follows at 1.6.
                if (m_MotionController.AttackRange > m_fAttackRange)
                {
                    m_fAttackRange = m_MotionController.AttackRange;
                }

                // Depth falls by one per join slot: slot 0 gets 11 and slot 1 gets 10.
                m_MotionController.setDepth(11 - pData.joinIndex);

                rightMove();

                if (pData.isStern)
                {
                    m_MotionController.setColor(new Color(0, 0, 0));
                }
                else
                {
                    m_MotionController.setColor(new Color(1, 1, 1));
                }
            }
            else
            {
                // 용병이 탈퇴되면 함수
                changeEndState();
            }

            // Raised after both joining and leaving, with the unit itself as the argument.
            if (onChangeMercenaryUnit != null)
            {
                onChangeMercenaryUnit(this);
            }
        }

        public void setTarget()
        {
            // A unit that has not joined is hidden here rather than given a target.
            if (!isJoin())
            {
                gameObject.SetActive(false);
                return;
            }

            // Every mercenary takes the leader's current target.
            m_pTarget = m_pLeaderUnit.getTarget;
            rightMove();

            if (m_pTarget == null)
            {
                changeMoveState();
                return;
            }

            m_fAttackDelay = ATTACK_DELAY;

            // A target left of the unit means the unit has passed it. The unit then faces left and
            // heads back to a point m_fAttackRange left of the target.
            if (m_pTarget.transform.position.x < transform.position.x)
            {
                setAttackBackState();
                changeAttackBackState();
                return;
            }

            // checkAttackAble changes to the wait state itself when the target is in range;
            // otherwise the unit walks on.
            if (!checkAttackAble())
            {
                changeMoveState();
            }
        }

        /// <summary>
        /// Not a pure query. It returns true when the target is no more than m_fAttackRange to the
        /// right, and in that case also changes to the attack wait state. A target behind the unit
        /// gives a negative distance, so it also counts as in range.
        /// </summary>
        public bool checkAttackAble()
        {
            if (m_pTarget == null)
            {
                return false;
            }

            float fDistance = m_pTarget.transform.position.x - transform.position.x;

            if (fDistance <= m_fAttackRange)
            {
                changeAttackWaitState();
                return true;
            }

            return false;
        }

        public void setLeader(HeroUnit pLeaderUnit, float fDistance)
        {
            m_pLeaderUnit = pLeaderUnit;
        }

        public void rightMove()
        {
            // Mirrors the animation scale on x: a Scale of 0.8 gives (-0.8, 0.8, 1).
            transform.localScale = new Vector3(m_MotionController.Scale * -1, m_MotionController.Scale, 1f);
        }

        public void leftMove()
        {
            transform.localScale = new Vector3(m_MotionController.Scale, m_MotionController.Scale, 1f);
        }

        public void startPosition()
        {
            if (!m_pMercenaryData.isJoin)
            {
                return;
            }

            Vector3 vFrom = transform.position;

            // Only x moves: the unit is placed m_fAttackRange left of the leader, keeping its
            // current y and z.
            vFrom.x = m_pLeaderUnit.transform.position.x - m_fAttackRange;

            transform.position = vFrom;
        }

        public override void setFloor(MapData pMapData, bool bStart = false)
        {
            if (!isJoin())
            {
                return;
            }

            m_pMapData = pMapData;

            m_vStartMapPosition = new Vector3(m_pMapData.StartPosition.x, m_pMapData.StartPosition.y, m_pMapData.StartPosition.z);
            m_vEndMapPosition = new Vector3(m_pMapData.EndPosition.x, m_pMapData.EndPosition.y, m_pMapData.EndPosition.z);
            // Direction of travel along the stage; the facing then follows the sign of its x.
            m_vMoveDir = (m_vEndMapPosition - m_vStartMapPosition).normalized;
            transform.position = m_pMapData.StartPosition;

            if (m_vMoveDir.x > 0)
            {
                rightMove();
            }
            else
            {
                leftMove();
            }

            // A stage start walks in at speed 5 in the join state; otherwise the unit goes back to
            // normal following.
            if (bStart == true)
            {
                changeStartState();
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

        public bool isJoin()
        {
            return m_pMercenaryData.isJoin;
        }

        public void move(float fElapsed)
        {
            // A zero direction means the end was already reached or the unit is leaving.
            if (m_vMoveDir == Vector3.zero)
            {
                return;
            }

            if (!isJoin())
            {
                return;
            }

            // Checked before any step; a true result has already switched the state.
            bool bCheckAttack = checkAttackAble();

            Vector3 vFrom = gameObject.transform.position;

            // While the leader cannot attack, the unit holds once it is within m_fDistance of the
            // leader. With the leader at x 10 and a gap of 1.6, it stops anywhere right of 8.4.
            if (!m_pLeaderUnit.isAttackAble())
            {
                if (vFrom.x > m_pLeaderUnit.transform.position.x - m_fDistance)
                {
                    return;
                }
            }


            if (bCheckAttack == false)
            {
                // The step is capped at 0.025 s so a long frame cannot jump ahead. MoveSpeed 4
                // with fElapsed 0.05 still moves only 0.1 units.
                if (fElapsed >= 0.025f)
                {
                    vFrom = vFrom + m_vMoveDir * m_pLeaderUnit.MoveSpeed * 0.025f;
                }
                else
                {
                    vFrom = vFrom + m_vMoveDir * m_pLeaderUnit.MoveSpeed * fElapsed;
                }

                // Only x decides arrival, which assumes the map runs left to right. The unit snaps
                // to the end, stops and reports the chapter change.
                if (vFrom.x >= m_vEndMapPosition.x)
                {
                    vFrom = m_vEndMapPosition;

                    m_vMoveDir = Vector3.zero;

                    gameObject.transform.position = vFrom;

                    // 스테이지가 변경된다.
                    MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_NEXT_CHAPTER_MERCENARY, 0, null);
                    return;
                }
            }
            else
            {
                // In range, x snaps to exactly m_fAttackRange left of the target.
                vFrom.x = m_pTarget.transform.position.x - m_fAttackRange;
            }

            gameObject.transform.position = vFrom;
        }

        public void attackCheckDelay(float fElapsed)
        {
            if (!isJoin())
            {
                return;
            }

            if (m_pMercenaryData.isStern)
            {
                return;
            }

            // A lost or dead target switches back to the idle animation; the state itself is not
            // changed here.
            if (m_pTarget == null || m_pTarget.isDie())
            {
                setIdleState();
                return;
            }

            // The forward step needs both the delay to have run out and the leader to be able to
            // attack. While only the leader blocks, the delay keeps counting below zero.
            if (m_fAttackDelay <= 0 && m_pLeaderUnit.isAttackAble())
            {
                changeAttackFowardState();
            }
            else
            {
                m_fAttackDelay -= fElapsed;
            }
        }

        public void attackMoveFoward(float fElapsed)
        {
            if (!isJoin())
            {
                return;
            }

            if (m_pTarget == null || m_pTarget.isDie())
            {
                setIdleState();
                return;
            }

            Vector3 vFrom = gameObject.transform.position;

            // Moves right at m_fSpeed. Time spent stepping also counts toward the next hit's
            // damage.
            vFrom.x += (m_fSpeed * fElapsed);
            m_fAttackTime += fElapsed;

            // Arrival clamps to the step point and starts the attack. setAttackFowardState puts
            // that point the animation's AttackRange left of the target.
            if (vFrom.x >= m_vAttackMove.x)
            {
                vFrom = m_vAttackMove;
                changeAttackState();
            }

            gameObject.transform.position = vFrom;
        }

        public void attackMoveBack(float fElapsed)
        {
            if (!isJoin())
            {
                return;
            }

            if (m_pTarget == null || m_pTarget.isDie())
            {
                setIdleState();
                return;
            }

            Vector3 vFrom = gameObject.transform.position;

            vFrom.x -= (m_fSpeed * fElapsed);
            m_fAttackTime += fElapsed;

            // Once back at the step point, the unit waits out the next delay.
            if (vFrom.x <= m_vAttackMove.x)
            {
                vFrom = m_vAttackMove;
                changeAttackWaitState();
            }

            gameObject.transform.position = vFrom;
        }

        public void attack(float fElapsed)
        {
            if (!isJoin())
            {
                return;
            }

            if (m_pTarget == null || m_pTarget.isDie())
            {
                setIdleState();
                return;
            }

            m_fAttackTime += fElapsed;

            // The delay only counts here while m_bAttackWait is set.
            if (m_bAttackWait)
            {
                attackCheckDelay(fElapsed);
            }
        }

        public void startMove(float fElapsed)
        {
            if (!isJoin())
            {
                return;
            }

            if (m_pLeaderUnit == null)
            {
                return;
            }

            if (m_pLeaderUnit != null)
            {
                // Positive while the leader is ahead. Once the unit is closer than m_fDistance, or
                // past the leader, it reports E_FIND_MONSTER_MERCENARY instead of moving.
                float fDistance = m_pLeaderUnit.transform.position.x - transform.position.x;

                if (fDistance < m_fDistance)
                {
                    MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_FIND_MONSTER_MERCENARY, 0, null);
                    return;
                }
            }

            Vector3 vFrom = gameObject.transform.position;

            // Joining walks at m_fSpeed, which is 5 after changeStartState, not at the leader's
            // speed.
            vFrom = vFrom + m_vMoveDir * m_fSpeed * fElapsed;


            if (vFrom.x >= m_pMapData.EndPosition.x)
            {
                vFrom = m_pMapData.EndPosition;

                m_vMoveDir = Vector3.zero;

                gameObject.transform.position = vFrom;

                // 스테이지가 변경된다.
                MessageDispatcher.getInstance().dispatchMessage(this, null, E_MESSAGETYPE.E_NEXT_CHAPTER_MERCENARY, 0, null);
                return;
            }

            gameObject.transform.position = vFrom;
        }

        public void excludeMove(float fElapsed)
        {
            Vector3 vFrom = gameObject.transform.position;

            vFrom = vFrom + m_vMoveDir * m_fSpeed * fElapsed;

            // The unit walks until x reaches the map start, or stops at once if there is no map.
            // It is then hidden, forgets the map and goes idle.
            if (m_pMapData == null || (m_pMapData != null && vFrom.x <= m_pMapData.StartPosition.x))
            {
                m_pMapData = null;
                gameObject.SetActive(false);
                gameObject.transform.position = vFrom;

                changeIdleState();

                return;
            }

            gameObject.transform.position = vFrom;

        }

        public override void action(float fElapsed)
        {
            // State logic runs before the animation update in the same frame, followed by the base
            // unit's action.
            if (m_pStateMachine != null)
            {
                m_pStateMachine.update(fElapsed);
            }

            if (m_MotionController != null)
            {
                m_MotionController.update(fElapsed);
            }

            base.action(fElapsed);
        }

        #region Motion
        public void setIdleState()
        {
            // Zeroes the hit timer so time spent idle adds no damage.
            m_fAttackTime = 0;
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

        public void setAttackFowardState()
        {
            // Keeps the current y and z; only x moves, to the animation's AttackRange left of the
            // target. m_fAttackRange is never smaller, so this point is at or right of the waiting
            // point.
            m_vAttackMove = transform.position;

            m_vAttackMove.x = m_pTarget.transform.position.x - m_MotionController.AttackRange;

            rightMove();
            m_MotionController.aniMoveMotion();
        }

        public void setAttackBackState()
        {
            m_vAttackMove = transform.position;

            m_vAttackMove.x = m_pTarget.transform.position.x - m_fAttackRange;

            leftMove();
            m_MotionController.aniMoveMotion();
        }

        public void setAttackWaitState()
        {
            // Resets the delay to ATTACK_DELAY and faces the target.
            m_fAttackDelay = MercenaryUnit.ATTACK_DELAY;
            rightMove();
            m_MotionController.aniIdleMotion();
        }
        #endregion

        #region State

        public void changeIdleState()
        {
            m_pStateMachine.changeState(AiMercenaryIdle.getInstance());
        }

        public void changeMoveState()
        {
            // Following resets the step speed to 2 after joining or leaving used 5.
            m_fSpeed = 2f;
            m_pStateMachine.changeState(AiMercenaryMove.getInstance());
        }

        public void changeAttackState()
        {
            m_MotionController.aniNoneMotion();
            m_pStateMachine.changeState(AiMercenaryAttack.getInstance());
        }

        public void changeAttackFowardState()
        {
            m_pStateMachine.changeState(AiMercenaryAttackFoward.getInstance());
        }

        public void changeAttackBackState()
        {
            m_pStateMachine.changeState(AiMercenaryAttackBack.getInstance());
        }

        public void changeAttackWaitState()
        {
            m_pStateMachine.changeState(AiMercenaryAttackWait.getInstance());
        }

        public void changeDeadState()
        {

        }

        /// <summary>
        /// The exit direction runs from the stage end back to its start; without a map the unit
        /// hides on its next exit step.
        /// </summary>
        public void changeEndState()
        {
            // Leaving drops the target and walks left at speed 5.
            m_fSpeed = 5;
            m_pTarget = null;
            leftMove();
            m_vMoveDir = m_pMapData != null ? (m_pMapData.StartPosition - m_pMapData.EndPosition).normalized : Vector3.zero;
            m_pStateMachine.changeState(AiMercenaryExclude.getInstance());            
        }

        public void changeStartState()
        {
            m_fSpeed = 5f;
            m_pStateMachine.changeState(AiMercenaryJoin.getInstance());
        }
        #endregion

        public override void remove()
        {
            // Tears down in this order: animation, callback, references, data subscriptions, state
            // machine and finally the GameObject. The subscriptions are removed while
            // m_pMercenaryData is still set.
            if (m_MotionController != null)
            {
                m_MotionController.remove();
                m_MotionController = null;
            }

            onChangeMercenaryUnit = null;

            m_pMapData = null;

            m_pLeaderUnit = null;
            m_pTarget = null;
            if (m_pMercenaryData != null)
            {
                m_pMercenaryData.onChangeJoinMercenaryData -= onChangeJoinMercenaryData;
                m_pMercenaryData.onMercenaryStern -= onMercenaryStern;
            }
            m_pMercenaryData = null;

            if (m_pStateMachine != null)
            {
                m_pStateMachine.remove(this);
                m_pStateMachine = null;
            }

            // Destroys the whole object, so the unit cannot be used after this.
            Object.Destroy(gameObject);
        }
    }
}
