/*
 * Registry that maps each E_POPUP_TYPE to a popup component assigned in the inspector, so popups
 * are reused rather than instantiated. init fills an array indexed by the enum's integer value.
 * getPopup reads that slot and, if it is empty, asks createPopup and caches what it returns.
 * remove forwards remove to every filled slot. PopupManager calls init from its own init, so the
 * array exists before any getPopup call.
 */
using UnityEngine;

namespace com.alrivex.battlecat.popup
{
	public class PopupCreator : MonoBehaviour
	{
		/// <summary>
		/// Indexed by (int)E_POPUP_TYPE, and a type with no assignment keeps a null slot. Any enum
		/// value used here must be below the array length of 49, or indexing throws
		/// IndexOutOfRangeException.
		/// </summary>
		private Popup[]	m_pCreator;

		/// <summary>
		/// These are scene references; a field left unassigned in the inspector puts null in its
		/// slot during init.
		/// </summary>
		public PopupHeroManage					m_PopupHeroManager;
		public PopupMercenaryManage				m_PopupMercenaryManage;
		public PopupMercenaryCombineLabrary		m_PopupMercenaryCombineLabrary;
		public PopupHeroUnitOpen				m_PopupHeroUnitOpen;
		public PopupOption						m_PopupOption;
		public PopupHeroResurrection			m_PopupHeroResurrection;
		public PopupHeroResurrectionResult		m_PopupHeroResurrectionResult;
		public PopupTreasureInfo				m_PopupTreasureInfo;
		public PopupMercenarySkillManager		m_PopupMercenarySkillManager;
		public PopupAdsRemainTime				m_PopupAdsRemainTime;
		public PopupGameExit					m_PopupGameExit;
		public PopupStageClear					m_PopupStageClear;
		public PopupOfflineGold					m_PopupOfflineGold;
		public PopupCatSoleGold					m_PopupCatSoleGold;
		public PopupAdsElfView					m_PopupAdsElfView;
		public PopupSelectLanguage				m_PopupSelectLanguage;
		public PopupMercenaryList				m_PopupMercenaryList;
		public PopupMercenaryCombineSuccess		m_PopupMercenaryCombineSuccess;
		public PopupDailyMission				m_PopupDailyMission;
		public PopupMercenaryRemoveStern		m_PopupMercenaryRemoveStern;
		public PopupMercenaryListCombine		m_PopupMercenaryListCombine;
		public PopupMercenaryCombineHintList	m_PopupMercenaryCombineHintList;
		public PopupMercenaryCombineInfo		m_PopupMercenaryCombineInfo;
		public PopupSpinAnimation				m_PopupSpinAnimation;
		public PopupTreasureBuy					m_PopupTreasureBuy;
		public PopupTreasureGet					m_PopupTreasureGet;
		public PopupTreasureShortageKey			m_PopupTreasureShortageKey;

		public StageMapPopup					m_StageMapPopup;
		/// <summary>
		/// Typed as the base Popup; calls dispatch to whatever subclass the assigned component
		/// actually is.
		/// </summary>
		public Popup 							m_TutorialBasePopup;
		public Popup 							m_TutorialMercenaryPopup;
		public Popup 							m_TutorialTreasurePopup;
		public Popup 							m_TutorialHeroSkillPopup;
		public Popup 							m_TutorialHeroManagePopup;
		public Popup 							m_TutorialCombinePopup;
		public Popup 							m_TutorialElfPopup;

		public PopupShopCommon					m_PopupShopCommon;
		public PopupShopComplete				m_PopupShopComplete;
		public PopupTodayAttend					m_PopupTodayAttend;
		public Popup							m_PopupOfflineShop;
		public PopupGamePause					m_PopupGamePause;
		public PopupBuyElfConfirm				m_PopupBuyElfConfirm;
		public PopupShopItemConfirm				m_PopupShopItemConfirm;

		public PopupMyInfo						m_PopupMyInfo;

		public PopupLoadData					m_PopupLoadData;
		public PopupSaveData					m_PopupSaveData;

		public PopupLogout						m_PopupLogout;

		public PopupAdsBanner					m_PopupBanner;

		public PopupCommonAction				m_PopupCommonAction;

		public void init()
		{
			// Each popup's PopupType should match the slot it fills. PopupManager.forcePopup
			// requeues an interrupted popup by its PopupType, and getPopup on that type must
			// return the same instance. PopupAdsBanner, PopupAdsElfView, PopupCatSoleGold and
			// PopupOfflineGold set it in Awake.
			m_pCreator = new Popup[49];
			// Slots are assigned by enum value, so the order of these lines does not matter;
			// assigning two fields to one type would keep only the later one.
			m_pCreator[(int)E_POPUP_TYPE.E_HERO_UNIT_MANAGE]				= m_PopupHeroManager;
			m_pCreator[(int)E_POPUP_TYPE.E_MERCENARY_MANAGE]		= m_PopupMercenaryManage;
			m_pCreator[(int)E_POPUP_TYPE.E_MERCENARY_LIBRARY]			= m_PopupMercenaryCombineLabrary;
			m_pCreator[(int)E_POPUP_TYPE.E_HERO_UNIT_OPEN]			= m_PopupHeroUnitOpen;
			m_pCreator[(int)E_POPUP_TYPE.E_HERO_RESURRECTION]		= m_PopupHeroResurrection;
			m_pCreator[(int)E_POPUP_TYPE.E_HERO_RESURRECTION_RESULT]= m_PopupHeroResurrectionResult;
			m_pCreator[(int)E_POPUP_TYPE.E_OPTION]					= m_PopupOption;
			m_pCreator[(int)E_POPUP_TYPE.E_TRESUARE_INFO]			= m_PopupTreasureInfo;
			m_pCreator[(int)E_POPUP_TYPE.E_MERCENARY_SKILL_MANAGE]			= m_PopupMercenarySkillManager;
			m_pCreator[(int)E_POPUP_TYPE.E_ADS_REMAIN_TIME]			= m_PopupAdsRemainTime;
			m_pCreator[(int)E_POPUP_TYPE.E_GAME_EXIT]				= m_PopupGameExit;
			m_pCreator[(int)E_POPUP_TYPE.E_STAGE_CLEAR]				= m_PopupStageClear;
			m_pCreator[(int)E_POPUP_TYPE.E_OFFLINE_GOLD]			= m_PopupOfflineGold;
			m_pCreator[(int)E_POPUP_TYPE.E_CAT_GOLD_SOLE]			= m_PopupCatSoleGold;
			m_pCreator[(int)E_POPUP_TYPE.E_ADS_ELF]					= m_PopupAdsElfView;
			m_pCreator[(int)E_POPUP_TYPE.E_SELECT_LANG]			= m_PopupSelectLanguage;
			m_pCreator[(int)E_POPUP_TYPE.E_MERCENARY_LIST]			= m_PopupMercenaryList;
			m_pCreator[(int)E_POPUP_TYPE.E_COMBINE_SUCCESS]		= m_PopupMercenaryCombineSuccess;
			m_pCreator[(int)E_POPUP_TYPE.E_DAILY_MISSION]			= m_PopupDailyMission;
			m_pCreator[(int)E_POPUP_TYPE.E_MERCENARY_REMOVE_STERN]	= m_PopupMercenaryRemoveStern;
			m_pCreator[(int)E_POPUP_TYPE.E_MERCENARY_LIST_COMBINE]	= m_PopupMercenaryListCombine;
			m_pCreator[(int)E_POPUP_TYPE.E_MERCENARY_HINT_LIST]	= m_PopupMercenaryCombineHintList;
			m_pCreator[(int)E_POPUP_TYPE.E_COMBINE_INFO]	= m_PopupMercenaryCombineInfo;
			m_pCreator[(int)E_POPUP_TYPE.E_SPIN_ANIMATION]			= m_PopupSpinAnimation;
			m_pCreator[(int)E_POPUP_TYPE.E_TRESUARE_BUY]			= m_PopupTreasureBuy;
			m_pCreator[(int)E_POPUP_TYPE.E_TRESUARE_GET]			= m_PopupTreasureGet;
			m_pCreator[(int)E_POPUP_TYPE.E_TRESUARE_SHORTAGE_KEY]			= m_PopupTreasureShortageKey;
			m_pCreator[(int)E_POPUP_TYPE.E_STAGE_MAP]				= m_StageMapPopup;
			m_pCreator[(int)E_POPUP_TYPE.E_TUTORIAL_BASE]			= m_TutorialBasePopup;
			m_pCreator[(int)E_POPUP_TYPE.E_TUTORIAL_MERCENARY]		= m_TutorialMercenaryPopup;
			m_pCreator[(int)E_POPUP_TYPE.E_TUTORIAL_HERO_SKILL]		= m_TutorialHeroSkillPopup;
			m_pCreator[(int)E_POPUP_TYPE.E_TUTORIAL_HERO_MANAGE]	= m_TutorialHeroManagePopup;
			m_pCreator[(int)E_POPUP_TYPE.E_TUTORIAL_TREASURE]		= m_TutorialTreasurePopup;
			m_pCreator[(int)E_POPUP_TYPE.E_TUTORIAL_COMBINE]	= m_TutorialCombinePopup;
			m_pCreator[(int)E_POPUP_TYPE.E_TUTORIAL_ELF]	= m_TutorialElfPopup;
			m_pCreator[(int)E_POPUP_TYPE.E_SHOP_COMMON]				= m_PopupShopCommon;
			m_pCreator[(int)E_POPUP_TYPE.E_SHOP_COMPLETE]			= m_PopupShopComplete;
			m_pCreator[(int)E_POPUP_TYPE.E_TODAY_ATTEND]			= m_PopupTodayAttend;
			m_pCreator[(int)E_POPUP_TYPE.E_SHOP_OFFLINE]			= m_PopupOfflineShop;
			m_pCreator[(int)E_POPUP_TYPE.E_PAUSE_GAME]				= m_PopupGamePause;
			m_pCreator[(int)E_POPUP_TYPE.E_ELF_BUY]			= m_PopupBuyElfConfirm;
			m_pCreator[(int)E_POPUP_TYPE.E_SHOP_BUY_CONFIRM]		= m_PopupShopItemConfirm;
			m_pCreator[(int)E_POPUP_TYPE.E_MY_INFO]					= m_PopupMyInfo;
			m_pCreator[(int)E_POPUP_TYPE.E_LOAD_DATA]				= m_PopupLoadData;
			m_pCreator[(int)E_POPUP_TYPE.E_SAVE_DATA]				= m_PopupSaveData;
			m_pCreator[(int)E_POPUP_TYPE.E_LOGOUT]					= m_PopupLogout;
			m_pCreator[(int)E_POPUP_TYPE.E_ADS_BANNER]				= m_PopupBanner;
			m_pCreator[(int)E_POPUP_TYPE.E_COMMON_ACTION]			= m_PopupCommonAction;
		}

		/// <summary>
		/// Lazy lookup: a filled slot is returned as is, and an empty one is filled from
		/// createPopup, with that result both cached and returned. Callers such as
		/// PopupManager.openPopup call open on the result directly.
		/// </summary>
		public Popup getPopup(E_POPUP_TYPE eType)
		{
			Popup pPopup = null;
			pPopup = m_pCreator[(int)eType];
			if( pPopup == null)
			{
				m_pCreator[(int)eType] = createPopup(eType);
				pPopup = m_pCreator[(int)eType];
			}

			return pPopup;
		}

		public Popup createPopup(E_POPUP_TYPE eType)
		{
			Popup pPopup = null;

			switch(eType)
			{
			}

			return pPopup;
		}

		public void remove()
		{
			// Calls remove on each registered popup; the array and its references are kept.
			for( int i = 0; i < m_pCreator.Length; i++)
			{
				if(m_pCreator[i] != null)
					m_pCreator[i].remove();
			}
		}
	}
}
