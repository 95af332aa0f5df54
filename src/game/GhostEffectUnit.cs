/*
 * Ghost effect that rises at 3 units per second while swaying sideways. It hands itself back to
 * the manager once it is 5 units above its raised start.
 */
using UnityEngine;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game {
	public class GhostEffectUnit : GameEffectUnit {
		Vector3 m_vOrinPosition;

		float m_fX;
		float m_fAX;

		void Awake () {
			m_eEffectType = E_EFFECT_TYPE.E_GHOST_UNIT;
		}

		public override void init (Vector3 vPosition, double dValue = 0.0) {
			// The start is lifted by 0.3, and the 5-unit exit height is measured from this lifted
			// point.
			vPosition.y += 0.3f;

			m_vOrinPosition = vPosition;

			m_fX = -3;
			m_fAX = 0.2f;

			transform.position = vPosition;

			gameObject.SetActive(true);
		}

		public override void action (float fElased) {
			Vector3 vPosition = transform.position;
			vPosition.x += m_fX * fElased;
			vPosition.y += 3 * fElased;

			// m_fX changes by 0.2 per frame, not per second, and reverses past ±3, so the sway
			// period depends on frame rate.
			m_fX += m_fAX;

			if (m_fX > 3) {
				m_fAX = -0.2f;
			} else if (m_fX < -3) {
				m_fAX = 0.2f;
			}

			transform.position = vPosition;
			
			if (transform.position.y > m_vOrinPosition.y + 5) {
				if (onRemoveEffect != null) {
					onRemoveEffect(this);
				}
			}
		}

		public override void remove () {
			gameObject.SetActive(false);
			onRemoveEffect = null;
		}
	}
}
