/*
 * Offers to resurrect the hero at the current stage. open shows the stage and a key cost, and it
 * enables the revive button only from a stage that rises with the number of past resurrections.
 * After the open animation, a native ad is moved into the popup, placed at (0, -392) and
 * refreshed; close hides it again. The button broadcasts E_RESURRECTION and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using RenleZa;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.popup
{
    public class PopupHeroResurrection : Popup {
        public Text m_TfStage;
        public Text m_TfKey;
        public Text m_TfWarning;        

        public GameObject m_Button;
		public Native_ADS m_NatvieAds;
        // Use this for initialization
        void Awake()
        {
            PopupType = E_POPUP_TYPE.E_HERO_RESURRECTION;            
        }

        public override void open()
        {
            // Stage indices are stored zero-based, so adding 1 gives the number that is shown and
            // used for the cost; for example, index 4 becomes stage 5 with a cost of x50.
            int nMainStage = GameDataManager.getInstance().stageDataManager.currentMainStage + 1;
            int nSubStage = GameDataManager.getInstance().stageDataManager.currentSubStage + 1;
            int nCount = GameDataManager.getInstance().ResurrectionCount;
            m_TfStage.text = LocalizeManager.getInstance().getText("TEXT_CURRENT_STAGE_VALUE", nMainStage.ToString(), nSubStage.ToString());
            m_TfKey.text = "x" + (nMainStage*10).ToString();

            // With a ResurrectionCount of 2, the button appears from displayed main stage 5
            // onward; below that, the warning text gets count + 2 and 10 as its arguments.
            if (nMainStage >= GameDataManager.getInstance().ResurrectionCount + 3)
            {
                m_TfWarning.text = string.Empty;
                m_Button.gameObject.SetActive(true);
            }else{
                m_TfWarning.text = LocalizeManager.getInstance().getText("TEXT_CAN_REVIVE_STAGE", (nCount + 2).ToString(),"10");
                m_Button.gameObject.SetActive(false);
            }
            base.open();
        }

		protected override void endOpenAnimation()
		{
			base.endOpenAnimation();
			m_NatvieAds.transform.SetParent(transform);
			m_NatvieAds.gameObject.SetActive(true);
			m_NatvieAds.transform.localPosition = new Vector3(1,1,1);
			m_NatvieAds.gameObject.transform.localPosition = new Vector3(0, -260 - 132, 0); 
			m_NatvieAds.UpdateNativeAds();
		}
		
		public override void close()
		{
			m_NatvieAds.gameObject.SetActive(false);
			
			base.close();
		}
        

        public void onClickResurrection()
        {
            MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_RESURRECTION, 0.0f, null);
            close();
        }
    }
}
