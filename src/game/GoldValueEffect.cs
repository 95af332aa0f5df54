/*
 * Floating text showing a formatted gold amount. It grows for 0.2 seconds, then rises 300 local
 * units per second while fading, and returns to the pool once it is fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

using com.alrivex.battlecat.data;
using RenleZa;

namespace com.alrivex.battlecat.game {
	public class GoldValueEffect : GameEffectUnit {
		public Text m_TfDamage;
		
		private Vector3 m_vOrinPosition;

		private int m_nAnimationIndex;
		private float m_fWaitTimer;

		void Awake () {
			m_eEffectType = E_EFFECT_TYPE.E_GOLD_VALUE_EFFECT;

			// Clearing this flag makes getEffect parent the text to the UI effect layer.
			m_bGameUI = false;
		}

		public override void init (Vector3 vPosition, double dValue = 0.0) {
			m_TfDamage.text = NumericalFormatter.Format(dValue);
		
			m_vOrinPosition = vPosition;

			Color color = m_TfDamage.color;
			// Alpha and scale are reset because a pooled text comes back fully faded and enlarged
			// from its previous use.
			color.a = 1;
			m_TfDamage.color = color;

			transform.localPosition = vPosition;

			gameObject.SetActive(true);

			transform.localScale = new Vector3(1, 1, 1);

			m_nAnimationIndex = 0;
			m_fWaitTimer = 0.2f;
		}
		
		public override void action (float fElapsed) {
			if (m_nAnimationIndex == 0) {
				Vector3 vScale = transform.localScale;
				vScale.x += 1 * fElapsed;
				vScale.y += 1 * fElapsed;
				transform.localScale = vScale;

				m_fWaitTimer -= fElapsed;

				if (m_fWaitTimer <= 0) {
					m_nAnimationIndex = 1;
				}

				return;
			}

			Vector3 vPosition = transform.localPosition;
			vPosition.y += 300 * fElapsed;
			transform.localPosition = vPosition;

			Color color = m_TfDamage.color;
			// The fade is 0.04 per frame, not per second, so the text disappears after 25 frames,
			// about 0.42 seconds at 60 fps.
			color.a -= 0.04f;
			
			m_TfDamage.color = color;

			if (color.a <= 0) {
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
