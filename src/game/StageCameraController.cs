/*
 * Keeps the camera on the hero between a left and a right x limit, easing toward the target each
 * update, and runs a short jitter on request, during which following stops and isEffect reports
 * true.
 */
using UnityEngine;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game
{
	public class StageCameraController : MonoBehaviour
	{
		public static Camera MainCamera;

		private HeroUnit m_pHero;
		private float m_fMaxPosition;

		private bool m_bShake;
		private int m_nShakeCount;
		private Vector3 m_vStartPosition = Vector3.zero;
		private float m_fSizeRate = 1.0f;

		void Awake()
		{
			MainCamera = GetComponent<Camera>();

			// Ratio of the orthographic size to 6.4; a size of 8 gives 1.25.
			m_fSizeRate = MainCamera.orthographicSize / 6.4f;
		}

		public float getSizeRate()
		{
			return m_fSizeRate;
		}

		public void setCamera(Vector3 vPosition)
		{
			transform.position = vPosition;
		}

		/// <summary>
		/// Sets the left limit used for following: the given point moved 3.6 right and 0.4 down and
		/// clamped at x 0, so an x of -5 becomes 0.
		/// </summary>
		public void setStartCamera(Vector3 vPosition)
		{
			m_vStartPosition = vPosition;
			m_vStartPosition.x += 3.6f;
			m_vStartPosition.y -= 0.4f;
			m_vStartPosition.z = -10f;

			if (m_vStartPosition.x < 0)
			{
				m_vStartPosition.x = 0;
			}

			setCamera(m_vStartPosition);
		}

		public void setPlayer(HeroUnit pHero)
		{
			m_pHero = pHero;

			Vector3 vPosition = transform.position;
			vPosition.x = m_pHero.transform.position.x - 0.4f;
			vPosition.y = m_pHero.transform.position.y - 0.4f;

			if (vPosition.x < m_vStartPosition.x)
			{
				vPosition.x = m_vStartPosition.x;
			}

			transform.position = vPosition;
		}

		public void setEndPosition(float fEndPosition)
		{
			// The right limit is 3.6 short of the end; it stays 0 until this runs, so call it
			// before following starts.
			m_fMaxPosition = fEndPosition - 3.6f;
		}

		public void cameraUpdate(float fElapseTime)
		{
			followPlayer();

			shakeCamera();
		}


		private void followPlayer()
		{
			if (m_bShake) return;
			if (m_pHero == null) return;

			Vector3 vPosition = transform.position;
			vPosition.x = m_pHero.transform.position.x - 0.4f;
			vPosition.y = m_pHero.transform.position.y - 0.4f;

			if (vPosition.x < m_vStartPosition.x)
			{
				vPosition.x = m_vStartPosition.x;
			}
			else if (vPosition.x >= m_fMaxPosition)
			{
				vPosition.x = m_fMaxPosition;
			}

			// Moves 20% of the remaining distance per call, so a gap of 10 shrinks to 8 after one
			// call.
			transform.position = Vector3.Lerp (transform.position, vPosition, 0.2f);
		}


		public void shakeCritical()
		{
			m_nShakeCount = 3;
			// A shake started during another one keeps the first saved position, so the camera
			// still returns there, while the count restarts at 3.
			if (!m_bShake) m_vTmpPosition = transform.position;
			m_bShake = true;
		}

		private Vector3 m_vTmpPosition = Vector3.zero;
		private void shakeCamera()
		{
			if (!m_bShake) return;

			float fShakeX = Random.Range(-0.02f, 0.02f);
			float fShakeY = Random.Range(-0.02f, 0.02f);

			transform.position = new Vector3(m_vTmpPosition.x + fShakeX, m_vTmpPosition.y + fShakeY, m_vTmpPosition.z);


			m_nShakeCount--;
			if (m_nShakeCount <= 0)
			{
				m_bShake = false;
				transform.position = m_vTmpPosition;
			}
		}

		public bool isEffect
		{
			get { return m_bShake; }
		}

		public void remove()
		{
			m_pHero = null;
		}
	}
}
