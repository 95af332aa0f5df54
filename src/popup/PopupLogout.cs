using UnityEngine;
using com.alrivex.battlecat.message ;
using com.alrivex.battlecat.plugin ;
using com.alrivex.battlecat.server ;

namespace com.alrivex.battlecat.popup {
  public class PopupLogout : Popup {
    //로그아웃 팝업 

    private void Awake () {
      PopupType = E_POPUP_TYPE.E_LOGOUT ;
    }

    public void onClickLogout(){
      // Local data is removed only after the platform logout reports completion.
      Singleton<PlatformManager>.Instance.Logout(onLoginComplete) ;
    }

    private void onLoginComplete(){
      // Local data is cleared before going back to the title.
      LocalServer.getInstance().DeleteLocalData();
      MessageDispatcher.getInstance().dispatchMessage(null , null , E_MESSAGETYPE.E_SCENE_CHANGE_TITLE , 0.0f , null) ;
    }
  }
}
