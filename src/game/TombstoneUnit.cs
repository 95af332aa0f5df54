/*
 * Shows a tombstone where a monster died. Start sets the main animation to double speed and wires
 * the animation events. When the stone animation's event fires, the dust object is shown and plays
 * StoneDust. The dust's own end event stops and hides it again.
 */
using UnityEngine;

namespace com.alrivex.battlecat.game
{
	public class TombstoneUnit : MonoBehaviour {
	
        public Animator m_Animator;
        public Animator m_DustAnimator;

		public AnimationSingleEvent m_StoneEvent;
		public AnimationSingleEvent m_DustEvent;

        public SpriteRenderer m_TombSprite;

		public void Awake()
		{
            
		}

		// Use this for initialization
		public void Start() {

            m_Animator.speed = 2f;

			m_StoneEvent.onNextStepEvent = onStoneEndEvent;
			m_DustEvent.onNextStepEvent = onDustEndEvent;
		}


		/// <summary>
		/// Runs from the stone animation event and restarts the dust from its first frame.
		/// </summary>
		private void onStoneEndEvent()
		{
			m_DustAnimator.gameObject.SetActive(true);
			m_DustAnimator.Play("StoneDust", -1 , 0);
		}

		private void onDustEndEvent()
		{
			m_DustAnimator.Stop();
			m_DustAnimator.gameObject.SetActive(false);
		}

        /// <summary>
        /// The sprite comes from the tombstone index the manager passes in.
        /// </summary>
        public void setTombStone(E_TOMBSTONE eTomb)
        {
            m_TombSprite.sprite = SpriteManager.instance.getTombstoneUnitSprite(eTomb);
        }

		public void AniAppear()
		{
            m_Animator.Play("Appear");
		}

		public void AniIdle()
		{
            m_Animator.Play("Idle");
		}

		public void AniDisable()
		{
            m_Animator.Play("Disable");
		}
	}
}
