using UnityEngine;
using com.alrivex.battlecat.message ;

namespace com.alrivex.battlecat.popup {
  public class PopupGamePause : Popup {
    //게임 일시 정지 팝업
    
    private void Awake () {
      PopupType = E_POPUP_TYPE.E_PAUSE_GAME ;
    }

    public override void close(){
      base.close();
      // Closing the pause popup always resumes the game.
      MessageDispatcher.getInstance().dispatchMessage(null , null , E_MESSAGETYPE.E_RESUME_GAME , 0.0f,null);
    }

  }
}
