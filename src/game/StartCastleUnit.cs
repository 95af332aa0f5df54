/*
 * Plays the start castle's appear and wait animations and chains a dust effect to them. The castle
 * animation's end event shows the dust animation and restarts it from the beginning, and the
 * dust's end event stops and hides it. Awake wires both events, so they must already be assigned.
 */
using UnityEngine;

namespace com.alrivex.battlecat.game
{
    public class StartCastleUnit : BaseUnit
    {
        public Animator m_Animator;
        public Animator m_DustAnimtor;

        public AnimationSingleEvent m_CastleEvent;
        public AnimationSingleEvent m_DustEvent;


        private void Awake()
        {
            // Replaces any Animator assigned in the inspector with the one on this object.
            m_Animator = GetComponent<Animator>();

            m_CastleEvent.onNextStepEvent = onCastleEndEvent;
            m_DustEvent.onNextStepEvent = onDustEndEvent;

        }

        private void onCastleEndEvent()
        {
            m_DustAnimtor.gameObject.SetActive(true);
            m_DustAnimtor.Play("CastleDust", -1, 0);
        }


        private void onDustEndEvent()
        {
            m_DustAnimtor.Stop();
            m_DustAnimtor.gameObject.SetActive(false);
        }

        public void changeAniWait()
        {
            m_Animator.Play("StartCastleMotionWait");
        }

        public void changeAniAppear()
        {
            m_Animator.Play("StartCastleMotion");

        }

        public override void remove()
        {
        }
    }
}
