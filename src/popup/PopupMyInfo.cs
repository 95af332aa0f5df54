/*
 * Fills the player info popup on each open with combat stats and lifetime records.
 * Damage-per-second values from the mercenary and hero managers go through NumericalFormatter. The
 * critical probability and critical power are printed raw with "%" appended. Key, stage,
 * resurrection and kill totals come from LocalServer's local game record. The values are read only
 * when open runs, so they stay fixed while the popup is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data ;
using com.alrivex.battlecat.server ;
using com.alrivex.battlecat.message ;
using com.alrivex.battlecat.plugin ;

namespace com.alrivex.battlecat.popup {
  public class PopupMyInfo : Popup {
    //내정보 팝업 

    public Text m_TfMercenaryDps ; //용병 dps 
    public Text m_TfHeroDps ; //내 dps 
    public Text m_TfCriticalPro ; //치명타 확률 
    public Text m_TfCriticalPower ; //치명타 위력 
    public Text m_TfAccumulateKey ; //누적 황금열쇠 
    public Text m_TfMaxStage ; //최고 도달 스테이지 
    public Text m_TfAccumulateRessurcton ; //누적 부활 횟수 
    public Text m_TfAccumulateMonster ; //잡은 몬스터 횟수 
    public Text m_TfAccumulateBossMonster ; //잡은 보스 몬스터 횟수 

    private void Awake () {
      PopupType = E_POPUP_TYPE.E_MY_INFO ;
    }

    public override void open(){
      base.open() ;
      
      m_TfMercenaryDps.text = NumericalFormatter.Format(GameDataManager.getInstance().mercenaryDataManager.TotalMercenaryDps) ;
      m_TfHeroDps.text = NumericalFormatter.Format(GameDataManager.getInstance().heroDataManager.Attack) ;
      m_TfCriticalPro.text = GameDataManager.getInstance().heroDataManager.CriticalProbability.ToString()+"%" ;
      m_TfCriticalPower.text = GameDataManager.getInstance().heroDataManager.CriticalPower.ToString()+"%" ;
      m_TfAccumulateKey.text = LocalServer.getInstance().getLocalGameRecord.AccumulateKey.ToString() ;
      m_TfMaxStage.text = LocalServer.getInstance().getLocalGameRecord.MaxStage.ToString();
      m_TfAccumulateRessurcton.text = LocalServer.getInstance().getLocalGameRecord.AccumulateResurrection.ToString() ;
      m_TfAccumulateMonster.text = LocalServer.getInstance().getLocalGameRecord.AccumulateBaseMonsterKill.ToString() ;
      m_TfAccumulateBossMonster.text = LocalServer.getInstance().getLocalGameRecord.AccumulateBossMosnterKill.ToString() ;
    }

  }
}
