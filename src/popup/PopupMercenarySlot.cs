/*
 * Displays one mercenary in the mercenary list and forwards taps to PopupMercenaryList's callback.
 * setMercenaryData stores the data and picks the unit sprite by the mercenary's index. update
 * redraws damage and join status. selectMercenary swaps to the "mine" highlight until the next
 * update. onClickSlot passes the stored data to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data ;

namespace com.alrivex.battlecat.popup {
  public class PopupMercenarySlot : MonoBehaviour {
    //용병 리스트 슬롯 

    public PopupMercenaryList.onClickMercenaryListSlot onClickMercenaryListSlot ;
    public Image m_ChoiceMine ;
    public Image m_ChoiceMercenary ;
    public Text m_TfDamage ;
    public Text m_TfSlotNumber ;
    public Image m_CharImage ;
    public GameObject m_NumberObject ;
    
    private MercenaryData m_pMercenaryData ;

    public void setMercenaryData(MercenaryData pMercenaryData){	
      m_pMercenaryData = pMercenaryData ;	
      m_CharImage.sprite = SpriteManager.instance.getBuddyMercenaryUnitSprite((E_BUDDY_MERCENARY_UNIT_SPRITE)m_pMercenaryData.index);   
    }

    /// <summary>
    /// This highlight is reset by the next update(), which always hides m_ChoiceMine.
    /// </summary>
    public void selectMercenary(){
      m_ChoiceMercenary.gameObject.SetActive(false) ;		
      m_ChoiceMine.gameObject.SetActive(true) ;	
    }

    public void update(){
      m_ChoiceMine.gameObject.SetActive(false) ;

      m_TfDamage.text = NumericalFormatter.Format(m_pMercenaryData.Attack) ;

      // A joined mercenary gets black damage text and a 1-based slot number, so joinIndex 0 shows
      // "1". Others get white text and no number.
      if(m_pMercenaryData.isJoin){
	m_ChoiceMercenary.gameObject.SetActive(true) ;
	m_TfDamage.color = new Color(0,0,0) ;
	m_NumberObject.gameObject.SetActive(true) ;
	m_TfSlotNumber.text = (m_pMercenaryData.joinIndex + 1).ToString() ;
      }else{
	m_ChoiceMercenary.gameObject.SetActive(false) ;
	m_TfDamage.color = new Color(1,1,1) ;
	m_NumberObject.gameObject.SetActive(false) ;
      }
    }

    /// <summary>
    /// Nothing happens if no callback has been assigned.
    /// </summary>
    public void onClickSlot(){
      if(onClickMercenaryListSlot != null){
	onClickMercenaryListSlot(m_pMercenaryData) ;
      }
    }

    public MercenaryData getData(){
      return m_pMercenaryData ;
    }

    public void remove(){
      m_pMercenaryData = null ;
      Destroy(this.gameObject);
    }

  }
}
