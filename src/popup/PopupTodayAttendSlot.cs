/*
 * Animates one attendance calendar day. setData writes the localized day and count labels, hides
 * the effects and stamp, and shows the can image that matches the count. startSlotEffect and
 * startStampAnimation turn on flags that action advances each tick. setReward just shows the
 * stamp.
 */
using UnityEngine;
using UnityEngine.UI ;
using com.alrivex.battlecat.data ;

namespace com.alrivex.battlecat.popup {
  public class PopupTodayAttendSlot : MonoBehaviour {
    //오늘 출석 보상 슬롯 

    public Image m_Can05 ;
    public Image m_Can10 ;
    public Image m_Can15 ;
    public Image m_Can25 ;
    public Text m_TfDay ;
    public Text m_TfCount ;
    public Image m_Stamp ;
    public Image m_Effect01 ;
    public Image m_Effect02 ;

    private bool m_bStampAnim ;

    private bool m_bSlotEffectAnim ;
    private float m_fSlotEffectTimer ;

    public void setData(int nDay ,int nCount){
      //슬롯 데이터 세팅 

      m_TfDay.text = LocalizeManager.getInstance().getText("TEXT_CALENDAR_DES" , new string[]{nDay.ToString()}) ;
      m_TfCount.text = LocalizeManager.getInstance().getText("TEXT_CALENDAR_COUNT" , new string[]{nCount.ToString()}) ;



      m_Can05.gameObject.SetActive(false) ;
      m_Can15.gameObject.SetActive(false) ;
      m_Can25.gameObject.SetActive(false) ;
      m_Can10.gameObject.SetActive(false) ;
      
      m_Effect01.gameObject.SetActive(false) ;
      m_Effect02.gameObject.SetActive(false) ;

      m_Stamp.gameObject.SetActive(false);
      
      // Only counts of 5, 10, 15 and 25 have an image. Any other count leaves all four hidden.
      if(nCount == 5){
	m_Can05.gameObject.SetActive(true) ;
      }else if(nCount == 10){
	m_Can10.gameObject.SetActive(true) ;
      }else if(nCount == 15){
	m_Can15.gameObject.SetActive(true) ;
      }else if(nCount == 25){
	m_Can25.gameObject.SetActive(true) ;
      }


    }

    /// <summary>
    /// This stops the glow and starts the stamp at triple scale, shrinking back to 1 in
    /// animationStampAnim.
    /// </summary>
    public void startStampAnimation(){
      //도장 찍는 애니매이션 시작 
      m_bStampAnim = true ;
      m_bSlotEffectAnim = false ;
      Vector3 pScale = m_Stamp.transform.localScale;
      pScale.x = 3;
      pScale.y = 3;
      m_Stamp.transform.localScale = pScale;
      m_Stamp.gameObject.SetActive(true);


      m_fSlotEffectTimer = 0.0f ; 
      m_Effect01.gameObject.SetActive(false);
      m_Effect02.gameObject.SetActive(false);
    }

    public void startSlotEffect(){
      m_bSlotEffectAnim = true ;
    }

    public void setReward(){
      //도장 이미 찍었음..
      m_Stamp.gameObject.SetActive(true);
    }

    public void action(float fElapsed){
      animationSlotEffect(fElapsed) ;
      animationStampAnim(fElapsed) ;
    }

    private void animationSlotEffect(float fElapsed){
      if(m_bSlotEffectAnim == false){
	return ;
      }

      // The timer advances 2 units per second, so the two effect images swap every 0.5 s. For
      // example, timer 0.6 gives n = 0 and 1.2 gives n = 1.
      m_fSlotEffectTimer += fElapsed * 2 ;
      int n = (int)(m_fSlotEffectTimer % 2.0f);

      if(n == 0){
	m_Effect01.gameObject.SetActive(true);
	m_Effect02.gameObject.SetActive(false);
      }else{
        m_Effect01.gameObject.SetActive(false);
	m_Effect02.gameObject.SetActive(true);
      }
    }

    private void animationStampAnim(float fElapsed){
      if(m_bStampAnim == false){
	return ;
      }

      Vector3 pScale = m_Stamp.transform.localScale;

      // Each call closes 10% of the gap to 1, based on frames rather than elapsed time. Starting
      // at 3, it goes 2.8, then 2.62, and reaches the 0.01 snap after about 51 calls.
      pScale.y = pScale.x += 0.1f * ( 1.0f - pScale.x);

      if(Mathf.Abs(1.0f - pScale.x) < 0.01f){
	pScale.x = 1.0f ;
	pScale.y = 1.0f ;
	m_bStampAnim= false ;
      }

      m_Stamp.transform.localScale = pScale ;
    }


  }
}
