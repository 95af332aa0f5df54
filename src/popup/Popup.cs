/*
 * Base popup behaviour. open shows the object, scales the backdrop image to the GameData
 * SCALE_X/SCALE_Y ratios and, unless OpenMotion is off, starts a pop-in scale animation that
 * action advances by one step per call. Subclasses run work once the panel settles by overriding
 * endOpenAnimation, and they also override setData, close and remove. close hides the object and
 * fires onCloseEvent, which PopupManager uses to open the next queued popup.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using UnityEngine.Events;

namespace com.alrivex.battlecat.popup
{
	public class Popup : MonoBehaviour
	{
		public event onPopupClose onCloseEvent;

		public GameObject	m_pGameObject;
		public Image		m_BackImage;
		public E_POPUP_TYPE PopupType;
		public bool OpenMotion = true;

		private int	m_nAnimation;
		private int m_nAnimationState;

		protected PopupData	m_pPopupData;

		public PopupData popupData{ set { m_pPopupData = value; } get{ return m_pPopupData;}}

		public virtual void init()
		{
		}

		public virtual void open()
		{
			m_BackImage.transform.localScale  = new Vector3 (GameData.SCALE_X, GameData.SCALE_Y, 1);
			gameObject.SetActive(true);
			m_pGameObject.SetActive(true);

			if( OpenMotion == false)
				return;

			Vector3 scale = m_pGameObject.transform.localScale;
			scale.x = scale.y = 0.8f;

			m_pGameObject.transform.localScale = scale;

			m_nAnimation = 1;
			m_nAnimationState = 0;
		}

		public virtual void setData(PopupData pData)
		{
			m_pPopupData = pData;
		}

		public virtual void action(float fElapsed)
		{
			// With OpenMotion off nothing advances, so endOpenAnimation is never reached for this
			// popup.
			if( OpenMotion == false)
				return;

			if( m_nAnimation == 1)
				openAnimation();

			if( m_nAnimation == 2)
				closeAnimation();
		}

		/// <summary>
		/// The animation runs in two phases and moves one step per action call, not by elapsed
		/// time. Phase 0 adds 0.1 per call (0.8, 0.9, 1.0, then 1.1 clamped to 1.05). Phase 1 eases
		/// toward 1 by a fifth of the gap each call (1.05, 1.04, 1.032, ...) until it is within
		/// 0.01, then snaps to 1 and calls endOpenAnimation.
		/// </summary>
		private void openAnimation()
		{
			Vector3 scale = m_pGameObject.transform.localScale;
			if( m_nAnimationState == 0)
			{
				scale.x += 0.1f;
				scale.y += 0.1f;
				if( scale.x >= 1.05f)
				{
					scale.x = 1.05f;
					scale.y = 1.05f;
					m_nAnimationState = 1;
				}
			}
			else if( m_nAnimationState == 1)
			{
				scale.x = scale.x + 0.2f*(1-scale.x);
				scale.y = scale.x;
				if( Mathf.Abs(1.0f - scale.x) < 0.01f)
				{
					m_nAnimation = 0;
					scale.x = scale.y = 1.0f;
					endOpenAnimation();
				}
			}

			m_pGameObject.transform.localScale = scale;
		}

		protected virtual void endOpenAnimation()
		{
		}

		private void closeAnimation()
		{
			Vector3 scale = transform.localScale;
			if( m_nAnimationState == 0)
			{
				scale.x += 0.1f;
				scale.y += 0.1f;
				if( scale.x >= 1.1f)
				{
					scale.x = 1.1f;
					scale.y = 1.1f;
					m_nAnimationState = 1;
				}
			}
			else if( m_nAnimationState == 1)
			{
				scale.x -= 0.1f;
				scale.y -= 0.1f;
				if( scale.x < 0.6f)
				{
					m_nAnimation = 0;
					scale.x = scale.y = 1.0f;
					endCloseAnimation();
				}
			}

			transform.localScale = scale;
		}

		protected virtual void endCloseAnimation()
		{
		}

		public virtual void close()
		{
			gameObject.SetActive(false);
			if( onCloseEvent != null)
				onCloseEvent();
			// Clearing after the call makes each subscription one-shot, so whoever reopens the
			// popup must subscribe again.
			onCloseEvent = null;
		}

		public virtual void remove()
		{
		}
	}
}
