/*
 * Shows the daily mission list and a countdown to the next day. open refreshes the countdown,
 * takes the mission manager from GameDataManager and then builds or refreshes one slot per
 * mission. The slots are created once and reused on later opens. action updates the countdown
 * every tick. remove tears the slots down.
 */
using System.Collections.Generic;
using UnityEngine;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.popup {
  public class PopupDailyMission : Popup {

    public RectTransform m_RectTransform ;
    public UnityEngine.UI.Text m_szRemainTime ;

    private List<PopupDailyMissionSlot> m_pSlotList ;
    private DailyMissionDataManager m_pDailyMissionDataManager ;

    public Native_ADS m_NatvieAds ;

    private void Awake(){
      PopupType = E_POPUP_TYPE.E_DAILY_MISSION ;
    }

    /// <summary>
    /// The manager must be assigned before updateList, because createList reads its daily list the
    /// first time through.
    /// </summary>
    public override void open(){
      base.open() ;
      checkRemainNextDay() ;
      m_pDailyMissionDataManager = GameDataManager.getInstance().dailyMissionDataManager ;
      updateList() ;

      m_NatvieAds.UpdateNativeAds() ;
    }

    /// <summary>
    /// On the first call the list is built. Later calls only refresh the existing slots so they
    /// show current progress.
    /// </summary>
    private void updateList(){
      if(m_pSlotList == null){
	createList() ;
      }

      for(int i =0 ; i < m_pSlotList.Count ; i ++){
	if(m_pSlotList[i] != null){
	  m_pSlotList[i].update() ;
	}
      }
    }

    /// <summary>
    /// Each slot is stacked 98 units lower than the last, starting at -56. For example, index 2
    /// gets y = -56 - 196 = -252. Odd indexes turn on the alternate background.
    /// </summary>
    private void createList(){
      m_pSlotList = new List<PopupDailyMissionSlot>() ;

      for(int i = 0  ; i < m_pDailyMissionDataManager.getDailyList.Count ; i ++){
	PopupDailyMissionSlot pPopupDailyMissionSlot = GameObject.Instantiate<PopupDailyMissionSlot>(Resources.Load<PopupDailyMissionSlot>("Prefabs/popup/mission/DailyMissionSlot")) ;
	pPopupDailyMissionSlot.transform.SetParent(m_RectTransform) ;
	
	Vector3 pPos = pPopupDailyMissionSlot.transform.localPosition;
	pPos.x = 0.0f ;
	pPos.y = -56.0f - ((float)i * (float)98) ;
	pPopupDailyMissionSlot.transform.localPosition = pPos;
	pPopupDailyMissionSlot.transform.localScale = new Vector3(1,1,1);
	
	pPopupDailyMissionSlot.setData(m_pDailyMissionDataManager.getDailyList[i], i % 2 == 1) ;
	m_pSlotList.Add(pPopupDailyMissionSlot) ;
      }

      // The content height is count × 120, so 5 slots give a height of 600.
      Vector2 pRectSize = m_RectTransform.sizeDelta ;
      pRectSize.y = m_pSlotList.Count * 120.0f ;
      m_RectTransform.sizeDelta = pRectSize;
    }

    private void checkRemainNextDay(){
      //다음 날까지 남은 시간 
      double fRemainSec = GameTimer.Instance.NextDayRemainTime ;
      string szRemainTime = GameDataManager.getInstance().getRemainTime(fRemainSec) ;
      m_szRemainTime.text = LocalizeManager.getInstance().getText("TEXT_DAILY_MISSION_COOLTIME", new string[] {szRemainTime});
    }

    public override void action(float fElapsed){
      base.action(fElapsed);
      checkRemainNextDay() ;
    }

    /// <summary>
    /// Each slot destroys its own GameObject. The list is then cleared and nulled so the next open
    /// rebuilds it.
    /// </summary>
    public override void remove(){
      base.remove();
      m_pDailyMissionDataManager = null ;

      if(m_pSlotList == null){
	return ;
      }

      for(int i = 0 ; i < m_pSlotList.Count ; i ++){
	m_pSlotList[i].remove() ;
      }
      m_pSlotList.Clear() ;
      m_pSlotList = null ;
    }

  }
}
