/*
 * Plays a bonus roulette. setData resets the display and at once picks a weighted random segment,
 * adds price times that segment's multiplier to the player's gold, and starts the wheel. Each
 * action call spins the wheel fast for one second and then eases it onto the chosen segment. On
 * landing, the price label counts up to the total, coin effects fly out and a three-second
 * countdown runs; when it ends, close sends E_NEXT_STAGE.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.ui.common;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.popup
{
    public class PopupSpinAnimation : Popup 
    {
        public Text m_TfPrice;
        public Text m_TfDesc;
        public Image m_SpinImage;
        public Image m_SpinBackImage;
        public Image m_CenterHighlight;
        public Image m_CenterNeon;
        public GameObject m_CloseButton;

        public PopupSpinGoldSlot[] m_PopupSpinGoldSlot;

        int m_nSpinAnimationIndex = 0;
        float m_fSpinTimer = 0;

        float m_fTime = 0.0f;
        double m_dPrice = 0;

        bool m_bTimeActive = false;
        bool m_bSpinMotion = false;
        float m_fRotation = 0;
        float m_fBonusRate = 0;
        int m_nBonusIndex = 0;
        float m_fSpinAngle = 0;
        float m_fSpinSpeed = 0;
        float m_fBgEffectRotation = 0;

        double m_dTotalGold = 0;
        /// <summary>
        /// Half the winnings above the base price; it serves as the per-second count-up rate, so
        /// the label reaches the total in about two seconds.
        /// </summary>
        double m_dSpaceGold = 0;

		// Use this for initialization
		void Awake () 
        {
            PopupType = E_POPUP_TYPE.E_SPIN_ANIMATION;
        }

        public void setData(double dPrice)
        {
            for (int i = 0; i < m_PopupSpinGoldSlot.Length; ++i)
                m_PopupSpinGoldSlot[i].remove();

            m_fTime = 10;
            m_dPrice = dPrice;

            m_fRotation = 0.0f;
            m_TfPrice.text = dPrice.Format();
            m_SpinImage.rectTransform.localRotation = Quaternion.Euler(0, 0, m_fRotation);

            m_CloseButton.gameObject.SetActive(false);
            m_CenterHighlight.gameObject.SetActive(false);
            m_CenterNeon.gameObject.SetActive(false);

            m_bTimeActive = false;

            onStartAnimation();
        }

        public override void close()
        {
            base.close();
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_NEXT_STAGE, 0.0f, null);
        }

        void onStartAnimation()
        {
            m_nBonusIndex = getBonusIndex();
            m_fBonusRate = getBonusRate(m_nBonusIndex);
            m_fSpinAngle = getBonusAngle(m_nBonusIndex);
            m_dTotalGold = m_dPrice * m_fBonusRate;
            // The full amount is credited here, before any animation runs; the spin only shows the
            // result.
            GameDataManager.getInstance().Gold += m_dTotalGold;
            // For example, a price of 100 with multiplier 5 gives a total of 500 and a rate of 200
            // per second, so the label climbs from 100 to 500 in 2 seconds.
            m_dSpaceGold = (m_dTotalGold - m_dPrice) / 2;

            m_nSpinAnimationIndex = 0;
            m_fSpinTimer = 0;

            m_bSpinMotion = true;
            m_fSpinSpeed = 30;
            // This replaces the 10 set in setData and is the countdown that starts once the wheel
            // lands.
            m_fTime = 3;
        }

        public override void action(float fElapsed)
        {
            base.action(fElapsed);
            checkTimer(fElapsed);
            spinMotion(fElapsed);

            m_fBgEffectRotation -= 2;
            m_SpinBackImage.rectTransform.localRotation = Quaternion.Euler(0, 0, m_fBgEffectRotation);
        }

        void checkTimer(float fElapsed)
        {
            if(!m_bTimeActive)
            {
                return;
            }

            m_dPrice += m_dSpaceGold * fElapsed;
            if(m_dTotalGold < m_dPrice)
            {
                m_dPrice = m_dTotalGold;
            }
            m_TfPrice.text = m_dPrice.Format();

            m_fTime -= fElapsed;
            // (int)(time*10) % 5 is 0 for one tenth of every half second, which makes the neon
            // blink.
            m_CenterNeon.gameObject.SetActive((int)(m_fTime * 10) % 5 == 0);

            for(int i=0; i<m_PopupSpinGoldSlot.Length; ++i)
            {
                m_PopupSpinGoldSlot[i].action(fElapsed);
            }
                

            if (m_fTime <= 0)
            {
                close();
            }
        }

        void spinMotion(float fElapsed)
        {
            if(!m_bSpinMotion)
            {
                return;
            }

            if(m_nSpinAnimationIndex == 0)
            {
                m_fSpinTimer += fElapsed;
                // The free spin moves 30 degrees per call rather than per second, and the check
                // below keeps it within (-360, 0].
                m_fRotation -= m_fSpinSpeed;
                if(m_fSpinTimer >= 1.0f)
                {
                    m_nSpinAnimationIndex = 1;
                    // Jumping to two full turns above the target lets the easing show two more
                    // revolutions before the wheel lands.
                    m_fRotation = 720.0f + m_fSpinAngle;
                }else{
                    if (m_fRotation <= -360)
                    {
                        m_fRotation += 360;
                    }
                }
            }else{
                // Each call closes 5% of the remaining gap. For example, from 720 + (-180) = 540
                // toward -180 the first step is -36 degrees; the snap below stops the wheel once
                // it is within 1 degree.
                m_fRotation += 0.05f * (m_fSpinAngle - m_fRotation);
                if(Mathf.Abs(m_fSpinAngle - m_fRotation) <= 1)
                {
                    m_fRotation = m_fSpinAngle;
                    m_bSpinMotion = false;
                    m_bTimeActive = true;
                    m_CenterHighlight.gameObject.SetActive(true);
                    
                    for (int i = 0; i < m_PopupSpinGoldSlot.Length; ++i)
                        m_PopupSpinGoldSlot[i].init(new Vector3(-77, -294), i * 0.05f);

                    m_CloseButton.gameObject.SetActive(true);
                }
            }

            m_SpinImage.rectTransform.localRotation = Quaternion.Euler(0, 0, m_fRotation);
        }

        /// <summary>
        /// Gives the multiplier for each wheel segment; index 9 falls through to 2.
        /// </summary>
        float getBonusRate(int nIndex)
        {
            if(nIndex == 0) return 99;
            if(nIndex == 1) return 2;
            if(nIndex == 2) return 3;
            if(nIndex == 3) return 5;
            if(nIndex == 4) return 10;
            if(nIndex == 5) return 5;
            if(nIndex == 6) return 50;
            if(nIndex == 7) return 3;
            if(nIndex == 8) return 20;
            return 2;
        }

        int getBonusIndex()
        {
            // The integer Random.Range excludes 1000, so each value from 0 to 999 is a
            // one-in-a-thousand draw. This gives 10% each for segments 1 and 9, 15% each for 2, 7,
            // 3 and 5, 11% for 4, 8% for 8, 0.8% for 6 and 0.2% for 0.
            int nRandom = Random.Range(0,1000);

            if(nRandom < 100)
            {
                return 1;
            }else if(nRandom < 200)
            {
                return 9;
            }else if(nRandom < 350)
            {
                return 2;
            }else if(nRandom < 500)
            {
                return 7;
            }else if(nRandom < 650)
            {
                return 3;
            }else if(nRandom < 800)
            {
                return 5;
            }else if(nRandom < 910)
            {
                return 4;
            }else if(nRandom < 990)
            {
                return 8;
            }else if(nRandom < 998)
            {
                return 6;
            }   
            return 0;
        }

        /// <summary>
        /// There are ten segments, 36 degrees apart: segment n rests at 36n - 360 degrees for n
        /// from 1 to 9, and segment 0 rests at 0.
        /// </summary>
        float getBonusAngle(int nIndex)
        {
            if(nIndex == 0) return 0;
            if(nIndex == 1) return -324;
            if(nIndex == 2) return -288;
            if(nIndex == 3) return -252;
            if(nIndex == 4) return -216;
            if(nIndex == 5) return -180;
            if(nIndex == 6) return -144;
            if(nIndex == 7) return -108;
            if(nIndex == 8) return -72;
            return -36;
        }

        public override void remove()
        {
            base.remove();
        }
	}
}
