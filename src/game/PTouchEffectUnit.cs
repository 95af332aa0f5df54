/*
 * Particle burst placed at a random offset of up to 100 units on each axis from the given point.
 * It plays for 0.2 seconds and then returns to the pool. m_bParticle puts it on the particle
 * layer.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game {
	public class PTouchEffectUnit : GameEffectUnit {
		public ParticleSystem m_Particle;
		
		private float m_fLifeTime;

		void Awake () {
			m_eEffectType = E_EFFECT_TYPE.E_P_TOUCH_EFFECT;

			m_fLifeTime = 0.2f;
			m_bParticle = true;
		}
		
		public override void init (Vector3 vPosition, double dValue = 0.0) {
			vPosition.x += Random.Range(-100.0f, 100.0f);
			vPosition.y += Random.Range(-100.0f, 100.0f);
			transform.position = vPosition;
			
			gameObject.SetActive(true);

			m_fLifeTime = 0.2f;

			m_Particle.Play();
		}
		
		public override void action (float fElapsed) {
			m_fLifeTime -= fElapsed;

			if (m_fLifeTime <= 0) {
				if (onRemoveEffect != null) {
					onRemoveEffect(this);
				}

				// Stop runs after the callback has already deactivated the object; passing true
				// also stops child systems.
				m_Particle.Stop(true);
			}
		}
		
		public override void remove () {
			gameObject.SetActive(false);

			onRemoveEffect = null;
		}
	}
}
