/*
 * Cash icon launched at a random speed and angle, then steered each frame toward the local point
 * (2, 592). The steering turns it at most 10 degrees per frame. Once it reaches that height, it
 * returns to the pool and adds its value to FreeCash, unless it was spawned for the shop.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game {
	public class UICashEffectUnit : GameEffectUnit {
		private float m_fWaitTimer;

		private Vector3 m_vGoldPosition = new Vector3(2, 592, 0);

		private Vector3 m_vMoveDir;

		private float m_fRad;
		private float m_fLimitCos;
		private float m_fLimitSin;
		
		private float m_fSpeed;

		public bool bShop = false;

		void Awake () {
			m_eEffectType = E_EFFECT_TYPE.E_UI_CASH_EFFECT;
		}
		
		public override void init (Vector3 vPosition, double dValue = 0.0) {
			m_dValue = dValue;

			m_fWaitTimer = Random.Range(0.0f, 0.1f);

			m_fRad = 10 * Mathf.Deg2Rad;
			m_fLimitCos = Mathf.Cos(m_fRad);
			m_fLimitSin = Mathf.Sin(m_fRad);

			transform.localScale = new Vector3(1f, 1f, 1f);
			m_fSpeed = Random.Range(900.0f, 1100.0f);

			// Launch angles from -30 to 210 degrees point mostly upward or sideways.
			float fRot = Mathf.Deg2Rad * Random.Range(-30.0f, 210.0f);
			m_vMoveDir = new Vector3(Mathf.Cos(fRot), Mathf.Sin(fRot)) * m_fSpeed;

			transform.localPosition = vPosition;
			
			gameObject.SetActive(true);

			// Every reuse starts as non-shop, so getUICashEffectForShop has to set bShop after
			// calling init.
			bShop = false;
		}
		
		public override void action (float fElapsed) {
				float vx = m_vMoveDir.x;
				float vy = m_vMoveDir.y;

				float x = 0; 
				float y = 0;

				// The desired velocity is the unit vector to the target times the speed. At zero
				// distance it points straight up.
				float vector_gx = m_vGoldPosition.x - transform.localPosition.x;
				float vector_gy = m_vGoldPosition.y - transform.localPosition.y;

				float dist = Mathf.Sqrt(vector_gx * vector_gx + vector_gy * vector_gy);

				if (dist > 0) {
					x = vector_gx / dist * m_fSpeed; 
					y = vector_gy / dist * m_fSpeed;
				} else {
					x = 0; 
					y = m_fSpeed;
				}

				// (dgp, dgm) is the current velocity rotated by +10 degrees; (dg1, dg2) below is
				// the same velocity rotated by -10 degrees.
				float dgp = m_fLimitCos * vx - m_fLimitSin * vy;
				float dgm = m_fLimitSin * vx + m_fLimitCos * vy;

				// If the desired velocity lines up with the current one at least as well as a
				// 10-degree turn does, it is taken as is. Otherwise, the code picks whichever
				// 10-degree turn points more toward the target.
				if (vx * x + vy * y >= vx * dgp + vy * dgm) {
					m_vMoveDir.x = x;
					m_vMoveDir.y = y;
				} else {
					float dg1 = m_fLimitCos * vx + m_fLimitSin * vy;
					float dg2 = -1 * m_fLimitSin * vx + m_fLimitCos * vy;

					if (vector_gx * dgp + vector_gy * dgm >= vector_gx * dg1 + vector_gy * dg2) {
						m_vMoveDir.x = dgp;
						m_vMoveDir.y = dgm;
					} else {
						m_vMoveDir.x = dg1;
						m_vMoveDir.y = dg2;
					}
				}

				Vector3 vPosition = transform.localPosition;
				// The step uses Time.deltaTime, not the fElapsed passed in.
				vPosition = vPosition + m_vMoveDir * Time.deltaTime;
				transform.localPosition = vPosition;

				// Arrival is judged by height alone: reaching y 592 ends the flight wherever x is.
				if (transform.localPosition.y >= m_vGoldPosition.y) {
					if (onRemoveEffect != null) {
						onRemoveEffect(this);
					}

					if (!bShop) {
						// The value is truncated to int before it is added.
						GameDataManager.getInstance().FreeCash += (int)m_dValue;
					}
				}
		}
		
		public override void remove () {
			gameObject.SetActive(false);
			onRemoveEffect = null;
		}
	}
}
