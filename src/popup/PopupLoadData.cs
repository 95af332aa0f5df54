using UnityEngine;
using com.alrivex.battlecat.data ;
using com.alrivex.battlecat.message ;
using com.alrivex.battlecat.server ;

namespace com.alrivex.battlecat.popup {
  public class PopupLoadData : Popup{

    private void Awake () {
      PopupType = E_POPUP_TYPE.E_LOAD_DATA ;
    }
    public void onClickLoad(){
      SceneChanger.instance.startNetworkLoading();
      // The loading overlay stays until the load callback, which then returns to the title scene.
      Singleton<FirebaseServer>.Instance.LoadAllData(delegate{
	  SceneChanger.instance.endNetworkLoading() ;
	  MessageDispatcher.getInstance().dispatchMessage(null, null , E_MESSAGETYPE.E_SCENE_CHANGE_TITLE , 0.0f, null) ;
	}) ;
    }
  }
}
