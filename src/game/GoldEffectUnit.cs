/*
 * Coin that flies out, bounces, then either waits or is tapped, flies toward a fixed screen corner
 * and adds its value to gold. m_nAnimationIndex drives three stages: 0 bounce, 1 wait, 2 fly. On
 * the way, it asks the manager for a gold value text at its screen spot.
 */
using UnityEngine;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.sound;

namespace com.alrivex.battlecat.game {
	public class GoldEffectUnit : GameEffectUnit {
		private Vector3 m_vOrinPosition;

		private int m_nBounceCount;
		private float m_fForce;
		private float m_fXMove;

		private int m_nAnimationIndex;
		private float m_fWaitTimer;
		private Vector3 m_vGoldPosition;
		
		private Vector3 m_vEndPosition;
		
		private float m_fSizeRate = 1;

		private float m_fScreenWidthRate = 1;
		private float m_fScreenHeightRate = 1;
		
		private Vector2 m_vSSS;

		void Awake () {
			m_eEffectType = E_EFFECT_TYPE.E_GOLD_EFFECT;
		}

		public override void init (Vector3 vPosition, double dValue = 0.0) {
			// These ratios convert real screen pixels into a 720x1280 reference space.
			m_fScreenWidthRate = 720.0f / Screen.width;
			m_fScreenHeightRate = 1280.0f / Screen.height;
			
			// The fly target is (44, 1232) in reference pixels, scaled to the real screen. On a
			// 1080x1920 screen it becomes (66, 1848).
			m_vSSS = new Vector3(44, 1232);

			m_vSSS.x *= Screen.width / 720.0f;
			m_vSSS.y *= Screen.height / 1280.0f;


			m_vOrinPosition = vPosition;

			// The coin starts 1 unit above m_vOrinPosition.y, which acts as the floor it bounces
			// on.
			vPosition.y += 1;

			m_nBounceCount = 0;
			m_fWaitTimer = 0;
			m_fForce = Random.Range(2.0f, 3.5f);

			m_dValue = dValue;

			int nWay = Random.Range(0, 2);
			if (nWay == 0) { 
				m_fXMove = Random.Range(0.2f, 1.2f);
			} else {
				m_fXMove = Random.Range(0.2f, 1.2f) * -1;
			}

			transform.position = vPosition;

			gameObject.SetActive(true);

			m_fSizeRate = StageCameraController.MainCamera.orthographicSize / 6.4f;

			m_nAnimationIndex = 0;
		}

		public override void action (float fElapsed) {
			if (m_nAnimationIndex == 0) {
				Vector3 vPosition = transform.position;
				vPosition.x += m_fXMove * fElapsed;
				// Vertical speed is twice m_fForce. The force drops by 0.4 every frame, not per
				// second.
				vPosition.y += m_fForce * fElapsed * 2;
				
				if (vPosition.y <= m_vOrinPosition.y) {
					// Landing flips the force and keeps 30% of it; for example, hitting the floor
					// at -5 bounces back up at 1.5.
					m_fForce *= -0.3f;
					vPosition.y = m_vOrinPosition.y;
					m_nBounceCount++;
				}
				
				m_fForce -= 0.4f;
				
				transform.position = vPosition;

				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				// The ray from the pointer hits this coin's own collider when it is touched.
				// Setting the timer to 1 makes stage 1 switch to flying on the next frame.
				if (Physics.Raycast(ray, out hit)) {
					if (hit.transform.gameObject == gameObject) {
						m_nAnimationIndex = 1;
						m_fWaitTimer = 1;
					}
				}

				// After the third landing, the coin waits in stage 1, where the timer starts from
				// 0, so it waits one second unless touched.
				if (m_nBounceCount > 2) {
					m_nAnimationIndex = 1;
				}

			} else if (m_nAnimationIndex == 1) {
				m_fWaitTimer += fElapsed;

				// A coin more than 4 units left of the camera skips the flight; it is pooled and
				// credited immediately.
				if (transform.position.x < StageCameraController.MainCamera.transform.position.x - 4) {
					if (onRemoveEffect != null) {
						onRemoveEffect(this);
					}

					// Crediting after removal still works, because remove does not clear m_dValue.
					GameDataManager.getInstance().Gold += m_dValue;
				} else {
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					
					if (Physics.Raycast(ray, out hit)) {
						if (hit.transform.gameObject == gameObject) {
							m_fWaitTimer = 1;
						}
					}

					if (m_fWaitTimer >= 1) {
						m_nAnimationIndex = 2;

						// The coin's screen point is scaled into reference space and shifted so
						// the centre is (0, 0). GoldValueEffect uses this as a local position on
						// the UI effect layer.
						Vector2 vThisScreen = StageCameraController.MainCamera.WorldToScreenPoint(transform.position);
						vThisScreen.x *= m_fScreenWidthRate;
						vThisScreen.y *= m_fScreenHeightRate;

						vThisScreen.x -= 720.0f / 2;
						vThisScreen.y -= 1280.0f / 2;

						m_vEndPosition = StageCameraController.MainCamera.ScreenToWorldPoint(m_vSSS);

						GameEffectManager.instance.getEffect(E_EFFECT_TYPE.E_GOLD_VALUE_EFFECT, vThisScreen, m_dValue);

						SoundManager.instance.PlayEffect(E_SOUND_EFFECT.E_EFFECT_01);
					}
				}
			} else if (m_nAnimationIndex == 2) {
				// Lerp with fElapsed*10 covers a share of the remaining distance each frame, so
				// the coin slows as it nears the target.
				transform.position = Vector3.Lerp(transform.position, m_vEndPosition, fElapsed * 10);

				// The coin ends once it is less than 0.2 below the target's y; x is not checked.
				if ((m_vEndPosition.y - transform.position.y) < 0.2f) {
					if (onRemoveEffect != null) {
						onRemoveEffect(this);
					}

					GameDataManager.getInstance().Gold += m_dValue;
				}
			}
		}

		public override void remove () {
			gameObject.SetActive(false);
			onRemoveEffect = null;
		}
	}
}
