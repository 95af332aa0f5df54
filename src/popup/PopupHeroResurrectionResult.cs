/*
 * A resurrection result popup whose description is a localized line filled in with the key amount
 * passed to setData.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.popup
{
    public class PopupHeroResurrectionResult : Popup {
        public Text m_TfDesc;
        // Use this for initialization
        void Awake()
        {
            PopupType = E_POPUP_TYPE.E_HERO_RESURRECTION_RESULT;            
        }

		public void setData(int nKey)
		{
			m_TfDesc.text = LocalizeManager.getInstance().getText("TEXT_RETURN_DESC_0", nKey.ToString());
		}         
    }
}
