/*
 * Holds small shared menu widgets. UILocalizeText reapplies font, best-fit flag, line spacing and
 * text from LocalizeManager in Awake, and again each time the manager raises onChangeLanguage, so
 * live labels follow a language switch. UITopInfo opens popups through PopupManager. When
 * GameTimer reports no server time, it shows a failure message instead of the mission popup.
 * UITopMissionButton installs itself as the daily mission manager's update callback and mirrors
 * the complete and reward states in two images.
 */
using UnityEngine;

using UnityEngine.UI;

using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.ui.menu
{
    /// <summary>
    /// 다국어
    /// </summary>

    public class UILocalizeText : MonoBehaviour
    {
        /// <summary>
        /// Key used for the text lookup; when it is non-empty it takes precedence over LocalIndex.
        /// </summary>
        public string LocalId;

        public Text m_LocalText;

        public bool m_KrFit;
        public bool m_JpFit;
        public bool m_EnFit;
        public bool m_ChFit;

        /// <summary>
        /// -1 means no index. When LocalId is empty and LocalIndex is -1, onChangeLanguage leaves
        /// the text untouched, so content set through setText survives language changes.
        /// </summary>
        public int LocalIndex = -1;

        void Awake()
        {
            // Overwrites any reference assigned in the Inspector, so this component must sit on
            // the same GameObject as a Text.
            m_LocalText = GetComponent<Text>();

            m_LocalText.verticalOverflow = VerticalWrapMode.Overflow;

            // The handler stays subscribed for the whole life of the object; OnDestroy removes
            // it.
            LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;

            // Applied once right away so the label is correct before any language change event
            // fires.
            onChangeLanguage();
        }

        void OnDestroy()
        {
            LocalizeManager.getInstance().onChangeLanguage -= onChangeLanguage;
        }

        /// <summary>
        /// Only stores the index; the shown text changes on the next onChangeLanguage.
        /// </summary>
        public void setIndex(int nIndex)
        {
            LocalIndex = nIndex;
        }

        public void setText(string szText)
        {
            m_LocalText.text = szText;
        }

        void onChangeLanguage()
        {
            m_LocalText.font = LocalizeManager.getInstance().getFont();

            // A language that matches none of these four branches still gets the new font, but
            // keeps the previous best-fit and spacing settings.
            if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_KR)
            {
                m_LocalText.resizeTextForBestFit = m_KrFit;
                m_LocalText.lineSpacing = 1f;
            }
            else if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_JP)
            {
                m_LocalText.resizeTextForBestFit = m_JpFit;
                m_LocalText.lineSpacing = 0.5f;
            }
            else if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_EN)
            {
                m_LocalText.resizeTextForBestFit = m_EnFit;
                m_LocalText.lineSpacing = 1f;
            }
            else if(LocalizeManager.getInstance().LangType == E_LOCAL_TYPE.E_CH)
            {
                m_LocalText.resizeTextForBestFit = m_ChFit;
                m_LocalText.lineSpacing = 0.5f;
            }

            // Example: with LocalId empty and LocalIndex 5, the text becomes getText(5).
            if(!string.IsNullOrEmpty(LocalId))
                m_LocalText.text = LocalizeManager.getInstance().getText(LocalId);
            else
            {
                if(LocalIndex != -1)
                    m_LocalText.text = LocalizeManager.getInstance().getText(LocalIndex);
            }
        }
    }

    /// <summary>
    /// 페이지 상단 공통
    /// </summary>

    public class UIPageBackground : MonoBehaviour
    {
        public Text m_PageName;

        public void setPage(string pageName)
        {
        }
    }

	public class UITopInfo : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// 설정 열기
        /// </summary>

        public void onClickOpenOptionPopup()
        {
            popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_OPTION);
        }

        public void onClickOpenMissionPopup()
        {
            // Without server time, the shop common popup is reused to show TEXT_GAME_FAILED_DESC
            // and the daily mission popup is not opened.
            if(!GameTimer.Instance.isServerTime())
            {
                var pPopup = popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_SHOP_COMMON) as popup.PopupShopCommon;

                pPopup.setData(LocalizeManager.getInstance().getText("TEXT_GAME_FAILED_DESC"));

                return;
            }

            popup.PopupManager.instance.forcePopup(popup.E_POPUP_TYPE.E_DAILY_MISSION);
        }
    }

    /// <summary>
    /// 일일 미션
    /// </summary>

    public class UITopMissionButton : MonoBehaviour
    {
        public Image m_CheckCompleteImage;
        public Image m_RewardImage;

        private DailyMissionDataManager m_pDailyMissionDataManager;

        void Awake()
        {
            m_pDailyMissionDataManager = GameDataManager.getInstance().dailyMissionDataManager;
            // This is a plain assignment, so it replaces any callback stored there before; only
            // the most recently woken button receives updates.
            m_pDailyMissionDataManager.onUpdateDailyMission = updateMission;

            // Run once so the images match the current state before the first callback.
            updateMission();
        }

        /// <summary>
        /// Checked in order complete, then reward. Each of the first two branches turns its
        /// image on and the other one off; both images are hidden only when neither
        /// state holds.
        /// </summary>
        void updateMission()
        {
            if(m_pDailyMissionDataManager.isComplete())
            {
                m_CheckCompleteImage.gameObject.SetActive(true);
                m_RewardImage.gameObject.SetActive(false);
            }
            else if(m_pDailyMissionDataManager.isReward())
            {
                m_RewardImage.gameObject.SetActive(true);
                m_CheckCompleteImage.gameObject.SetActive(false);
            }
            else
            {
                m_CheckCompleteImage.gameObject.SetActive(false);
                m_RewardImage.gameObject.SetActive(false);
            }
        }
    }
}
