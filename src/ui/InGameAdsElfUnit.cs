/*
 * Moves an on-screen elf unit through three states, stepped by action(fElapsed) from its owner. In
 * the wait state the unit is hidden and counts down 180. In the move state it is shown for 45,
 * drifts toward random goal points while its inner transform bobs on a spring. In the end state it
 * slides to a fixed point and then returns to waiting. A click during the move state dispatches
 * E_ADS_ELF_CLICK and sends the unit to the end state at once.
 */
namespace com.alrivex.battlecat.ui
{
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;

    public class InGameAdsElfUnit : MonoBehaviour
    {
        private float m_fActiveTimer;
        /// <summary>
        /// A friction of 1 leaves the bob velocity undamped, so the bobbing keeps swinging.
        /// </summary>
        private float m_fFriction = 1f;
        private float m_fSpring = 0.01f;
        private float m_fVx;
        private float m_fVy;
        private float m_fWaitTimer = 180f;
        private stateUpdate[] m_pStateUpdateList;
        private int m_nState;
        public RectTransform m_UnitTransform;
        private Vector3 m_vGoalPosition = new Vector3(0f, 0f, 0f);

        private void Awake()
        {
            // The array index matches m_nState: 0 wait, 1 move, 2 end.
            this.m_pStateUpdateList = new stateUpdate[3];
            this.m_pStateUpdateList[0] = new stateUpdate(this.waitUpdate);
            this.m_pStateUpdateList[1] = new stateUpdate(this.moveUpdate);
            this.m_pStateUpdateList[2] = new stateUpdate(this.endMoveUpdate);
            this.changeStateWait();
        }

        public void action(float fElapsed)
        {
            this.m_pStateUpdateList[this.m_nState](fElapsed);
        }

        public void changeStateEnd()
        {
            // Resets the horizontal flip that setGoalPosition may have applied.
            this.m_nState = 2;
            Vector3 vector = new Vector3(-730f, 323f, 0f);
            this.m_vGoalPosition = vector;
            base.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        public void changeStateMove()
        {
            base.gameObject.SetActive(true);
            this.m_fActiveTimer = 45f;
            this.m_nState = 1;
            this.setGoalPosition();
        }

        public void changeStateWait()
        {
            base.gameObject.SetActive(false);
            this.m_nState = 0;
            this.m_fWaitTimer = 180f;
        }

        private void endMoveUpdate(float fElapsed)
        {
            Vector3 target = base.transform.localPosition;
            target = Vector3.Lerp(target, this.m_vGoalPosition, fElapsed * 3f);
            base.transform.localPosition = target;
            // The check uses the signed difference, so it finishes once x is less than 1 above the
            // goal or anywhere below it; at x -725 against -730 the difference is 5 and the slide
            // continues.
            if ((target.x - this.m_vGoalPosition.x) < 1f)
            {
                this.changeStateWait();
            }
        }

        private void moveUpdate(float fElapsed)
        {
            this.m_fActiveTimer -= fElapsed;
            Vector3 localPosition = this.m_UnitTransform.transform.localPosition;
            // Spring pull toward y 4, applied once per call and not scaled by fElapsed: from y 0
            // and velocity 0, one call gives velocity 0.04 and y 0.04.
            this.m_fVy += (4f - localPosition.y) * this.m_fSpring;
            localPosition.y += this.m_fVy *= this.m_fFriction;
            this.m_UnitTransform.transform.localPosition = localPosition;
            // The outer transform moves a fElapsed fraction of the remaining distance each call,
            // so it slows near the goal.
            base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, this.m_vGoalPosition, fElapsed);
            // Within 5 units on x a new goal is picked, so the unit keeps wandering until the
            // timer runs out.
            if (Mathf.Abs(base.transform.localPosition.x - this.m_vGoalPosition.x) < 5f)
            {
                this.setGoalPosition();
            }
            if (this.m_fActiveTimer <= 0f)
            {
                this.changeStateEnd();
            }
        }

        public void onClickAdsElfUnit()
        {
            // Clicks count only in the move state.
            if (this.m_nState == 1)
            {
                message.MessageDispatcher.getInstance().dispatchMessage(null, null, message.E_MESSAGETYPE.E_ADS_ELF_CLICK, 0f, null);
                this.changeStateEnd();
            }
        }

        private void setGoalPosition()
        {
            // x in -260..160 and y in 360..420, in local coordinates.
            Vector3 vector = new Vector3(UnityEngine.Random.Range(-260f, 160f), UnityEngine.Random.Range(360f, 420f), 1f);
            this.m_vGoalPosition = vector;
            // Scale x is 1 when the goal lies to the left and -1 otherwise, mirroring the unit
            // horizontally.
            if (this.m_vGoalPosition.x < base.transform.localPosition.x)
            {
                base.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                base.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }

        private void waitUpdate(float fElapsed)
        {
            this.m_fWaitTimer -= fElapsed;
            if (this.m_fWaitTimer <= 0f)
            {
                this.changeStateMove();
            }
        }

        private delegate void stateUpdate(float fElapsed);
    }
}
