/*
 * Localizes the new-version notice popup and sends the player to the store link. setLocal first
 * applies the font picked by getFont to all three labels, then fills the title, description and
 * button text with the string set that matches the current LocalizeManager language.
 * onClickMarketMove opens the AOS_URL field of the app version record from DataTableManager.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data ;

namespace com.alrivex.battlecat{
  public class PopupNewVersion : MonoBehaviour {

    public Font m_Korean ;
    public Font m_Global ;

    public Text m_TfText ;
    public Text m_TfDesc ;
    public Text m_TfButtonName ;
    
    //한글 
    private string m_szTitleKr = "공지사항";
    private string m_szDescKr = "새로운 버전이 준비되어 있습니다.\n지금 다운로드 받으세요!";
    private string m_szButtonKr = "마켓으로 이동";
    //일본 
    private string m_szTitleJp = "お知らせ";
    private string m_szDescJp = "新しいバージョンがあります。\n今すぐアップデートしよう！";
    private string m_szButtonJp = "ストアへ移動";
    //영어 
    private string m_szTitleEn = "Notice";
    private string m_szDescEn = "Update is ready. \n Download Now!";
    private string m_szButtonEn = "Go";
    
    //중국어 
    private string m_szTitleCh = "公告事項";
    private string m_szDescCh = "版本更新|現在下載去！";
    private string m_szButtonCh = "移動到應用商店";

    
    /// <summary>
    /// Fonts are set before the text so every branch shares them. A language type other than KR,
    /// JP, EN or CH changes the fonts but leaves the labels' existing text untouched.
    /// </summary>
    public void setLocal(){
      
      //폰트 변경
      m_TfText.font = getFont() ;
      m_TfDesc.font = getFont() ;
      m_TfButtonName.font = getFont() ;

      
      if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_KR){
	m_TfText.text = m_szTitleKr ;
	m_TfDesc.text = m_szDescKr ;
	m_TfButtonName.text = m_szButtonKr ;
      }else if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_JP){
	m_TfText.text = m_szTitleJp ;
	m_TfDesc.text = m_szDescJp ;
	m_TfButtonName.text = m_szButtonJp ;
      }else if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_EN){
	m_TfText.text = m_szTitleEn ;
	m_TfDesc.text = m_szDescEn ;
	m_TfButtonName.text = m_szButtonEn ;
      }else if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_CH){
	m_TfText.text = m_szTitleCh ;
	m_TfDesc.text = m_szDescCh ;
	m_TfButtonName.text = m_szButtonCh ;
      }
    }



    public void onClickMarketMove(){
      Application.OpenURL(DataTableManager.getInstance().getAppVersion().AOS_URL) ;
    }

    /// <summary>
    /// KR and EN both use m_Korean. JP, CH and any other language type fall back to m_Global.
    /// </summary>
    public Font getFont(){
      if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_KR || LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_EN){
	return m_Korean ;
      }

      return m_Global ;
    }



  }
}
