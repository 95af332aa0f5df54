using UnityEngine;

namespace com.alrivex.battlecat.popup {
  /// <summary>
  /// Confirmation to quit the app.
  /// </summary>
  public class PopupGameExit : Popup {
    //게임 종료 팝업 
    
    private void Awake () {
      PopupType = E_POPUP_TYPE.E_GAME_EXIT ;
    }

    public void onGameExit(){
      //강제 종료 
      Application.Quit();
    }

  }
}
