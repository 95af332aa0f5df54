/*
 * Renders one daily mission row and handles claiming its reward. setData stores the mission and
 * the background flag. update redraws the row in either its completed or its in-progress layout.
 * onClickReward plays a cash effect, asks the mission manager to grant the reward and then redraws
 * the row.
 */
using System.Collections.Generic;
using System.Text;
using RenleZa;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data ;
using com.alrivex.battlecat.message ;
using com.alrivex.battlecat.game ;

namespace com.alrivex.battlecat.popup {
  public class PopupDailyMissionSlot : MonoBehaviour {

    public Text m_TfDesc ;
    public Slider m_MissionBar ;
    public Text m_TfValue ;
    public Text m_TfComplete ;
    public Text m_TfReward ;
    public Image m_RewardBar ;
    public Image m_DisableImage ;
    public Image m_CheckCompleteImage ;
    public GameObject m_GoodsObject ;
    public Image m_BgImage ;

    private DailyMissionData m_pDailyMissionData ;

    /// <summary>
    /// The builder is reused across updates. It is emptied with Remove before each string is built.
    /// </summary>
    private StringBuilder m_pSb = new StringBuilder() ;

    public void setData(DailyMissionData pData , bool bBg){
      m_pDailyMissionData = pData ;
      m_BgImage.gameObject.SetActive(bBg);
    }

    public void update(){
      //유요한 보상인지 
      if(m_pDailyMissionData.isReward()){
	m_DisableImage.gameObject.SetActive(false);
	m_RewardBar.gameObject.SetActive(true);
      }else{
	m_DisableImage.gameObject.SetActive(true);
	m_RewardBar.gameObject.SetActive(false);
      }

      string szDescName = LocalizeManager.getInstance().getText(m_pDailyMissionData.Name) ;
      string szDesc = LocalizeManager.getInstance().getText(m_pDailyMissionData.Desc) ;

      // A completed mission shows only its name, an empty bar, the check mark and the disabled
      // overlay, then stops.
      if(m_pDailyMissionData.isComplete){
	m_TfDesc.text = szDescName;
	m_TfComplete.gameObject.SetActive(true);
	m_TfValue.gameObject.SetActive(false);
	m_MissionBar.value = 0.0f ;
	m_DisableImage.gameObject.SetActive(true);
	m_RewardBar.gameObject.SetActive(false);
	m_GoodsObject.gameObject.SetActive(false);
	m_CheckCompleteImage.gameObject.SetActive(true);
	return ;
      }

      m_pSb.Remove(0,m_pSb.Length) ;
      // Shows the current reward step as a 1-based count. For example, Reward 0 with
      // MissionMaxCount 3 reads "Name  (1/3)".
      m_TfDesc.text = m_pSb.Append(szDescName).Append("  (").Append((m_pDailyMissionData.Reward+ 1).ToString()).Append("/").Append(m_pDailyMissionData.MissionMaxCount.ToString()).Append(")").ToString() ;
      m_TfComplete.gameObject.SetActive(false);
      m_TfValue.gameObject.SetActive(true);
      m_GoodsObject.gameObject.SetActive(true);
      m_CheckCompleteImage.gameObject.SetActive(false);


      m_pSb.Remove(0,m_pSb.Length) ;
      m_TfValue.text = m_pSb.Append(szDesc).Append(" " ).Append(m_pDailyMissionData.Value.ToString()).Append("/").Append(m_pDailyMissionData.GoalValue.ToString()).ToString();
      m_TfReward.text = m_pDailyMissionData.RewardValue.ToString() ;

      // With Value 3 and GoalValue 10, the bar fills to 0.3.
      if(m_pDailyMissionData.Value == 0){
	m_MissionBar.value = 0.0f ;
      }else{
	m_MissionBar.value = (float)m_pDailyMissionData.Value / (float)m_pDailyMissionData.GoalValue ;
      }
    }

    public void onClickReward(){
      if(m_pDailyMissionData.isComplete){
	return ;
      }

      if(!m_pDailyMissionData.isReward()){
	return ;
      }

      // The centre-relative screen position is scaled to a 720×1280 reference. For example, on a
      // 1080-wide screen x = 810 gives (810 - 540) × 720 / 1080 = 180.
      if(m_pDailyMissionData.RewardValue > 0){
	Vector3 pCount = new Vector3(m_DisableImage.transform.position.x - (Screen.width / 2), m_DisableImage.transform.position.y - (Screen.height / 2));
	pCount.x = pCount.x * 720f / Screen.width;
	pCount.y = pCount.y * 1280f / Screen.height;

	GameEffectManager.instance.getUICashEffect(pCount, m_pDailyMissionData.RewardValue);
      }

      // The reward is granted through the manager, then update() redraws this row from the
      // mission's new state.
      GameDataManager.getInstance().dailyMissionDataManager.getRewardMission(m_pDailyMissionData);
      update();
    }

    public void remove(){
      m_pSb = null ;
      m_pDailyMissionData = null ;
      Destroy(this.gameObject);
    }


  }
}
