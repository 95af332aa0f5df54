/*
 * Draws one mercenary skill entry in one of three states: learned, next to buy, or level-locked.
 * setData looks up the skill table entry from the mercenary's LevelAbility at the slot index and
 * fills the name, the description (with that index's ability value), and the icon. It then picks
 * the state by comparing the index to openSkillIndex. onClickLearnSkill asks the mercenary manager
 * to open the skill and redraws the slot through setData.
 */
using RenleZa ;
using System ;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;

namespace com.alrivex.battlecat.popup {
  public class PopupMercenarySkillSlot : MonoBehaviour {
    //용병스킬 슬롯

    public Image m_SkillIcon ;
    public Text m_TfName ;
    public Text m_TfSkillDesc ;
    public Text m_TfGold;
    public Text m_TfLimitLevel ;
    public GameObject m_BuySkillButton ;
    public GameObject m_LockImage ;
    public GameObject m_LimitSkill ;
    
    private MercenaryData m_pMercenaryData ;
    private int m_nSkillIndex ;

    public void setData(MercenaryData pData , int nSkillIndex){
      m_pMercenaryData = pData ;
      m_nSkillIndex = nSkillIndex ;

      MercenarySkillTable pSkillTable = DataTableManager.getInstance().dataTable.MercenarySkill[pData.LevelAbility[nSkillIndex]] ;

      m_TfName.text = LocalizeManager.getInstance().getText(pSkillTable.Name );
      m_TfSkillDesc.text = LocalizeManager.getInstance().getText(pSkillTable.Desc ,new string[] { m_pMercenaryData.LevelAbilityValue[nSkillIndex].ToString() }) ;
      m_SkillIcon.sprite = SpriteManager.instance.getMercenarySkillSprite((E_MERCENARY_SKILL_ICON_SPRITE)pSkillTable.Index) ;

      // For example, with openSkillIndex 2, indexes 0–2 draw as learned, 3 as buyable and 4 and up
      // as level-locked.
      if(nSkillIndex <= pData.openSkillIndex){
	openSkill() ;
      }else if(nSkillIndex == pData.openSkillIndex + 1){
	setSkillState() ;
      }else{
	limitLevelSkill() ;
      }
    }

    /// <summary>
    /// A learned skill gets a full-colour icon and no buy or level panel.
    /// </summary>
    void openSkill(){
      Color color = m_SkillIcon.color ;
      color.r = 1.0f ;
      color.g = 1.0f ;
      color.b = 1.0f ;
      m_SkillIcon.color = color ;
      m_BuySkillButton.gameObject.SetActive(false) ;
      m_LimitSkill.gameObject.SetActive(false) ;
    }

    /// <summary>
    /// The next skill shows its price and a grey icon. learnSkillState 1 shows the lock, 2 hides
    /// it, and 0 switches to the level-locked view. Any other value leaves the lock as it was.
    /// </summary>
    void setSkillState(){
      m_TfGold.text = NumericalFormatter.Format(m_pMercenaryData.skillPrice) ;
      
      m_BuySkillButton.gameObject.SetActive(true) ;

      Color color = m_SkillIcon.color ;
      color.r = 0.5f ;
      color.g = 0.5f ;
      color.b = 0.5f ;
      m_SkillIcon.color = color ;
      
      m_LimitSkill.gameObject.SetActive(false) ;

      if(m_pMercenaryData.learnSkillState() == 1){
	m_LockImage.gameObject.SetActive(true) ;
      }
      else if(m_pMercenaryData.learnSkillState() == 2){
	m_LockImage.gameObject.SetActive(false) ;
      }
      else if(m_pMercenaryData.learnSkillState() == 0){
	limitLevelSkill() ;
      }
    }

    /// <summary>
    /// The required level comes from the slot index. For an evolved mercenary, EVOLVE_LEVEL is
    /// added on top.
    /// </summary>
    void limitLevelSkill(){
      Color color = m_SkillIcon.color ;
      color.r = 0.5f ;
      color.g = 0.5f ;
      color.b = 0.5f ;
      m_SkillIcon.color = color ;

      int nLevel = DataDefine.getMercenaryLevelFromIndex(m_nSkillIndex);

      if(m_pMercenaryData.isEvolve){
	nLevel = nLevel + DataDefine.EVOLVE_LEVEL ;
	m_TfLimitLevel.text = "Lv. "+ nLevel.ToString() ;
      }else{
	m_TfLimitLevel.text = "Lv. " + nLevel.ToString() ;
      }
      m_BuySkillButton.gameObject.SetActive(false) ;
      m_LimitSkill.gameObject.SetActive(true) ;
    }

    /// <summary>
    /// setData runs again after openSkill so the row picks up the new openSkillIndex and state.
    /// </summary>
    public void onClickLearnSkill(){
      GameDataManager.getInstance().mercenaryDataManager.openSkill(m_pMercenaryData) ;
      
      setData(m_pMercenaryData, m_nSkillIndex) ;
    }

    public void remove(){
      m_pMercenaryData = null ;
    }

  }
}
