/*
 * Shows the stage-clear reward with a 10-second countdown, staggered intro tweens and a rotating
 * backdrop. When the countdown ends, nextStage closes the popup and sends E_NEXT_STAGE. Watching a
 * rewarded ad pauses the countdown. On success, the popup closes and hands the same price to the
 * spin popup, whose own close then sends E_NEXT_STAGE; on failure it goes straight to the next
 * stage. The disabled overlay on the ad button follows the ad manager's load state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.popup
{
    public class PopupStageClear : Popup 
    {
        public Text m_TfTime;
        public Text m_TfPrice;        
        public Text m_TfDesc;
        public Image m_SpinImage;
		
        public EasyTween m_TitleTween;
		public EasyTween m_BoxTween;
		public EasyTween m_DialogTween;
		public EasyTween m_TimerTween;

		public GameObject m_InfoObject;
		public Image m_DisableImage;
        
        float m_fTime = 10.0f;
        double m_dPrice = 0;
        int m_nSpinAnimationIndex = 0;
        float m_fRotation = 0;
        bool m_bTimeActive = false;
		
		// Use this for initialization
		void Awake () 
        {
            PopupType = E_POPUP_TYPE.E_STAGE_CLEAR;
			// The handler is subscribed once in Awake, so the disabled overlay keeps following
			// load events for as long as the popup exists.
			Singleton<AdmobManager>.Instance.RewardVideoLoaded += onRewardVideoLoaded;
        }

        public void setData(double dPrice)
        {
            m_fTime = 10;
            m_dPrice = dPrice;            
            m_TfPrice.text = dPrice.Format(); 			
			m_TfTime.text = Mathf.Ceil(m_fTime).ToString() + "s";
			m_TfTime.gameObject.SetActive(false);
			m_InfoObject.gameObject.SetActive(false);
			
			// These are the start scales for the intro tweens: the title starts at 3, and the box,
			// dialog and timer start at 0.
			m_TitleTween.transform.localScale = new Vector3(3, 3);
			m_BoxTween.transform.localScale = new Vector3(0, 0);
			m_DialogTween.transform.localScale = new Vector3(0, 0);
			m_TimerTween.transform.localScale = new Vector3(0, 0);
				
			// The tweens start 0, 0.2, 0.4 and 0.2 seconds after setData, and the timer label and
			// info block appear after 1 second.
			StartCoroutine(TitleAniStart());
			StartCoroutine(BoxAniStart());
			StartCoroutine(DialogAniStart());
			StartCoroutine(TimerAniStart());
			
			StartCoroutine(endTimerMotion());
			StartCoroutine(endDialogMotion());

            m_bTimeActive = true;
			// The current load state is applied now as well as on later events.
			onRewardVideoLoaded(Singleton<AdmobManager>.Instance.isRewardVideoLoadComplete);
        }

        IEnumerator TitleAniStart()
        {    
			yield return new WaitForSeconds(0.0f);            

            m_TitleTween.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
            m_TitleTween.OpenCloseObjectAnimation();                        
        }
        
		IEnumerator BoxAniStart()
        {     
			yield return new WaitForSeconds(0.2f);            
            
            m_BoxTween.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
            m_BoxTween.OpenCloseObjectAnimation();
        }
		IEnumerator DialogAniStart()
        {           
			yield return new WaitForSeconds(0.4f);                       
            m_DialogTween.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
            m_DialogTween.OpenCloseObjectAnimation();
        }
		IEnumerator TimerAniStart()
        {     
			yield return new WaitForSeconds(0.2f);                        
            m_TimerTween.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
            m_TimerTween.OpenCloseObjectAnimation();
        }
		
		public IEnumerator endTimerMotion()
		{			
			yield return new WaitForSeconds(1.0f);                       
			m_TfTime.gameObject.SetActive(true);   
		}
		
		public IEnumerator endDialogMotion()
		{			
			yield return new WaitForSeconds(1.0f);                       
			m_InfoObject.gameObject.SetActive(true);
		}
		
		
        public override void close()
        {
            base.close();
        }

        public void nextStage()
        {
            close();
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_NEXT_STAGE, 0.0f, null);            
        }

        public override void action(float fElapsed)
        {   
            checkTimer(fElapsed);
            spinMotion(fElapsed);
        }

        void checkTimer(float fElapsed)
        {
            if(!m_bTimeActive)
            {
                return;
            } 
            
            m_fTime -= fElapsed;
			// The label shows whole seconds rounded up; for example, 9.3 seconds left shows 10.
			m_TfTime.text = Mathf.Ceil(m_fTime).ToString();

            if (m_fTime <= 0)
            {
                nextStage();
                
            }
        }

        void spinMotion(float fElapsed)
        {
            // The backdrop turns 2 degrees per call regardless of fElapsed, and the check below
            // keeps it within (-360, 0].
            m_fRotation -= 2;
            if (m_fRotation <= -360)
            {
                m_fRotation += 360;
            }
            m_SpinImage.rectTransform.localRotation = Quaternion.Euler(0, 0, m_fRotation);
        }

		void onRewardVideoLoaded(bool bSuccess)
		{
			if(!bSuccess)
			{
				m_DisableImage.gameObject.SetActive(true);
			}else{
				m_DisableImage.gameObject.SetActive(false);
			}
		}
		
        public void onClickAdsView()
        {            
			// The button does nothing until an ad is loaded, which matches the overlay set by
			// onRewardVideoLoaded.
			if(!Singleton<AdmobManager>.Instance.isRewardVideoLoadComplete)
			{
				return;
			}
			// The countdown stops here so that it cannot advance the stage while the ad plays.
			m_bTimeActive = false;
			Singleton<AdmobManager>.Instance.ShowRewardBasedVideo(data.ADS_CALL_STATE.ROULETTE_STATE, onAdsViewComplete);
        }

        void onAdsViewComplete(bool bSuccess)
        {
            if (bSuccess)
            {
                gameObject.SetActive(false);
                close();
                // The price kept from setData becomes the spin's base amount, and the stage
                // advance then happens when the spin popup closes.
                PopupSpinAnimation pPopupSpinAnimation = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SPIN_ANIMATION) as PopupSpinAnimation;
                pPopupSpinAnimation.setData(m_dPrice);
            }else{
                // An unsuccessful ad advances the stage with no bonus.
                nextStage();
            }
        }	
	}
}
