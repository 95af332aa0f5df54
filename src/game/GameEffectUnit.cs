/*
 * Base for pooled effects. Each subclass sets m_eEffectType in Awake, which the manager uses to
 * return the unit to the right pool, and overrides init, action and remove. m_bGameUI and
 * m_bParticle choose the parent layer.
 */
using UnityEngine;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game {
	public class GameEffectUnit : MonoBehaviour {
		public onRemoveEffect onRemoveEffect;

		public E_EFFECT_TYPE EffectType {
			get {
				return m_eEffectType;
			}
		}

		public double Value {
			get {
				return m_dValue;
			}
		}

		public bool isGameUi {
			get {
				return m_bGameUI;
			}
		}

		public bool isParticle {
			get {
				return m_bParticle;
			}
		}

		protected E_EFFECT_TYPE m_eEffectType;
		protected double m_dValue;
		protected bool m_bParticle;
		protected bool m_bGameUI = true;

		public virtual void init (Vector3 vPosition, double dValue = 0.0) {}
		public virtual void action (float fElased) {}
		public virtual void remove () {}
	}
}
