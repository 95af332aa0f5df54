/*
 * Runs the daily attendance calendar. open sets up each day slot, stamps the days already claimed,
 * and either highlights today's slot or marks it claimed. onClickGetReward plays the cash effect
 * and stamp animation, then records the claim through todayAttendData. action ticks only today's
 * slot animation and refreshes the countdown. A native ad is attached after the open animation and
 * hidden on close.
 */
using UnityEngine;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.game;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup {
  public class PopupTodayAttend : Popup {
    //오늘 출석 보상 팝업

    public Image m_DisableButton ;
    public Text m_TfRemainTime ;    
    public PopupTodayAttendSlot[] m_PopupTodayAttendSlotList ;

    public Native_ADS m_NatvieAds ;
    
    private void Awake () {
      PopupType = E_POPUP_TYPE.E_TODAY_ATTEND ;
    }

    /// <summary>
    /// Slot i shows day i+1 with getRewardCount(i). With RewardDay 3, slots 0–2 get stamps and slot
    /// 3 is today. RewardDay must be below the slot count because it is used as an index here and
    /// in action.
    /// </summary>
    public override void open(){
      base.open();
      checkRemainNextDay();

      int nToday = GameDataManager.getInstance().todayAttendData.RewardDay ;
      bool bTodayReward = GameDataManager.getInstance().todayAttendData.isTodayReward ;

      for(int i = 0 ; i < m_PopupTodayAttendSlotList.Length ; i ++){
	m_PopupTodayAttendSlotList[i].setData(i+1 , GameDataManager.getInstance().todayAttendData.getRewardCount(i)) ;
	
	if(i < nToday){
	  m_PopupTodayAttendSlotList[i].setReward() ;
	}
      }

      // Today is claimable only when the reward is unclaimed and GameTimer reports server time. In
      // that case the slot glows and the disable overlay is hidden.
      if(bTodayReward == false && GameTimer.Instance.isServerTime()){
	m_PopupTodayAttendSlotList[nToday].startSlotEffect() ;
	m_DisableButton.gameObject.SetActive(false);
      }else{
	m_PopupTodayAttendSlotList[nToday].setReward() ;
	m_DisableButton.gameObject.SetActive(true);
      }
    }

    protected override void endOpenAnimation(){
      base.endOpenAnimation();
      // The ad is moved under this popup and shown at (0, -419) only after the open animation
      // finishes.
      m_NatvieAds.transform.SetParent(this.transform);
      m_NatvieAds.gameObject.SetActive(true);
      m_NatvieAds.transform.localPosition = new Vector3(1.0f,1.0f,1.0f);
      m_NatvieAds.gameObject.transform.localPosition = new Vector3(0f,-419f,0);
      m_NatvieAds.UpdateNativeAds();
      
    }

    public override void close(){
      m_NatvieAds.gameObject.SetActive(false);
      base.close();
    }

    public void onClickGetReward(){
      //버튼 눌렸음 

      if(GameDataManager.getInstance().todayAttendData.isTodayReward){
	return ;
      }


      // The reward count and slot are read from RewardDay before getReward runs, so they refer to
      // the day being claimed.
      GameEffectManager.instance.getUICashEffectForShop(new Vector3(0,-200) , GameDataManager.getInstance().todayAttendData.getRewardCount(GameDataManager.getInstance().todayAttendData.RewardDay));
      
      m_PopupTodayAttendSlotList[GameDataManager.getInstance().todayAttendData.RewardDay].startStampAnimation() ;
      m_DisableButton.gameObject.SetActive(true);
       
      GameDataManager.getInstance().todayAttendData.getReward();
    }

    public override void action(float fElapsed){
      base.action(fElapsed);
      m_PopupTodayAttendSlotList[GameDataManager.getInstance().todayAttendData.RewardDay].action(fElapsed) ;

      checkRemainNextDay() ;
    }

    /// <summary>
    /// The raw remaining seconds are formatted by GameDataManager.getRemainTime and shown without a
    /// localized wrapper, unlike the daily mission popup.
    /// </summary>
    private void checkRemainNextDay(){
      //다음 날까지 남은 시간 
      double fRemainSec = GameTimer.Instance.NextDayRemainTime ;
      string szRemainTime = GameDataManager.getInstance().getRemainTime(fRemainSec) ;
      m_TfRemainTime.text = szRemainTime;
    }



  }
}
