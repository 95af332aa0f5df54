/*
 * Shows a message and runs a caller-supplied callback when the popup closes. setData stores both,
 * and close() or the complete button triggers the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.alrivex.battlecat.popup {
  public class PopupCommonAction : Popup {

    public Text m_TfDesc ;
   
    private Action m_pAction;
    private void Awake(){
      PopupType = E_POPUP_TYPE.E_COMMON_ACTION ;
    }

    /// <summary>
    /// Both values are replaced on each call, so an earlier callback that has not run yet is
    /// dropped.
    /// </summary>
    public void setData(string szDesc , Action pAction){
      m_TfDesc.text = szDesc ;
      m_pAction = pAction ;
    }

    /// <summary>
    /// The callback runs after the base close and is then cleared, so a later close does not run it
    /// again.
    /// </summary>
    public override void close(){
      base.close();
      if(m_pAction != null){
	m_pAction();
      }

      m_pAction = null ;
    }

    /// <summary>
    /// close() has already run and cleared the callback, so the null check below finds nothing left
    /// to call.
    /// </summary>
    public void onClickComplete(){
      close();
      if(m_pAction != null){
	m_pAction();
      }

      m_pAction = null ;
    }
    
  }
}
