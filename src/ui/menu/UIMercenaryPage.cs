/*
 * Runs the mercenary menu page. init binds to the mercenary data manager, builds the list and
 * subscribes to purchase, manager update, gold and language events, and remove unsubscribes them.
 * The combine and library buttons open only once three or more mercenaries are open, and the
 * learn-all-skills button is enabled only while the manager reports isAllLearnSkill. Gold and team
 * DPS are shown as localized strings with the number inserted as coloured rich text, and action
 * forwards elapsed time to the list.
 */
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.popup;

namespace com.alrivex.battlecat.ui.menu
{
	/// <summary>
	/// <para>desc : 동료부대 페이지를 구현합니다.</para>
	/// </summary>
	public class UIMercenaryPage : UIMenuPage
	{
		/// <summary>
		/// <para>desc : 페이지 배경</para>
		/// </summary>
		public UIPageBackground m_PageBackground;

		/// <summary>
		/// <para>desc : 동료부대 리스트</para>
		/// </summary>
		public UIMercenaryList m_MercenaryList;

		/// <summary>
		/// <para>desc : 동료부대 모든 스킬을 한번에 획득하는 버튼</para>
		/// </summary>
		public Button m_AllSkillLearnButton;

		/// <summary>
		/// <para>desc : 전체 동료부대의 DPS</para>
		/// </summary>
		public Text m_TfDps;

		/// <summary>
		/// <para>desc : 골드표시</para>
		/// </summary>
		public Text m_TfGold;

		/// <summary>
		/// <para>desc : 합성 버튼</para>
		/// </summary>
		public Image m_CombineMenuButtonImage;

		/// <summary>
		/// <para>desc : 도감버튼</para>
		/// </summary>
		public Image m_LibraryMenuButtonImage;

		/// <summary>
		/// <para>desc : 동료 데이터 매니져</para>
		/// </summary>
		private MercenaryDataManager m_pMercenaryDataManager;

		/// <summary>
		/// <para>desc : 합성버튼의 활성화 여부</para>
		/// </summary>
		private bool m_bOpenCombineMenu;

		private void Awake()
		{
			m_PageBackground.setPage("동료");
		}

		/// <summary>
		/// Both texts are built through localization, so they are rebuilt on a language change.
		/// </summary>
		private void onChangeLanguage()
		{
			onUpdateGold();
			onMercenaryUpdate();
		}

		public override void init()
		{
			// start and the event handlers read the manager stored here, so init must run first.
			m_pMercenaryDataManager = GameDataManager.getInstance().mercenaryDataManager;
			m_MercenaryList.setList(m_pMercenaryDataManager.MercenaryList);
			m_pMercenaryDataManager.onBuyMercenaryData += onBuyMercenaryData;
			m_pMercenaryDataManager.onUpdateMercenaryManager += checkAllLearnSkill;
			GameDataManager.getInstance().onUpdateGold += onUpdateGold;
			LocalizeManager.getInstance().onChangeLanguage += onChangeLanguage;

			// Because m_bOpenCombineMenu starts false, closeCombineMenu returns at once on a first
			// init below three, leaving the button images at their initial colours.
			if (m_pMercenaryDataManager.OpenMercenaryCount >= 3)
				openCombineMenu();
			else
				closeCombineMenu();

			checkAllLearnSkill();
			onUpdateGold();
		}

		/// <summary>
		/// <para>desc : 메뉴 페이지를 활성화 시킵니다.</para>
		/// </summary>
		public void openCombineMenu()
		{
			// The guard makes the colour change happen only on a transition; the close variant
			// below works the same way.
			if (m_bOpenCombineMenu)
				return;

			m_bOpenCombineMenu = true;

			Color pColor = new Color(1.0f, 1.0f, 1.0f);
			m_CombineMenuButtonImage.color = pColor;
			m_LibraryMenuButtonImage.color = pColor;
		}

		/// <summary>
		/// <para>desc : 메뉴 페이지를 비활성화 시킵니다.</para>
		/// </summary>
		public void closeCombineMenu()
		{
			if (!m_bOpenCombineMenu)
				return;

			m_bOpenCombineMenu = false;

			Color pColor = new Color(0.5f, 0.5f, 0.5f);
			m_CombineMenuButtonImage.color = pColor;
			m_LibraryMenuButtonImage.color = pColor;
		}

		/// <summary>
		/// <para>desc : 유저의 골드를 갱신합니다.</para>
		/// </summary>
		private void onUpdateGold()
		{
			StringBuilder pBuilder = new StringBuilder();
			// The formatted gold is wrapped in a rich-text colour tag and passed as the argument
			// of the TEXT_GOLD entry.
			pBuilder.Append(" <color=#eaff00ff>").Append(RenleZa.NumericalFormatter.Format(GameDataManager.getInstance().Gold)).Append("</color>");
			m_TfGold.text = LocalizeManager.getInstance().getText("TEXT_GOLD", new string[] { pBuilder.ToString() });
		}

		private void onMercenaryUpdate()
		{
			StringBuilder pBuilder = new StringBuilder();
			pBuilder.Append(" <color=#eaff00ff>").Append(RenleZa.NumericalFormatter.Format(m_pMercenaryDataManager.TotalMercenaryDps)).Append("</color>");
			m_TfDps.text = LocalizeManager.getInstance().getText("TEXT_TEAM_DPS_VALUE", new string[] { pBuilder.ToString() });
		}

		public override void start()
		{
			gameObject.SetActive(true);
			// The list is updated before active, so active computes the scroll offset from the
			// current content height.
			m_MercenaryList.updateList(m_pMercenaryDataManager.MercenaryList);
			m_MercenaryList.active();
		}

		/// <summary>
		/// <para>desc : 동료부댜의 스킬 체크에 대해 갱신해줍니다.</para>
		/// </summary>
		private void checkAllLearnSkill()
		{
			if (m_pMercenaryDataManager.OpenMercenaryCount >= 3)
				openCombineMenu();
			else
				closeCombineMenu();

			bool isAllLearnSkill = m_pMercenaryDataManager.isAllLearnSkill;
			// The component's enabled flag changes only on a switch, so E_MERCENARY_SKILL_ABLE is
			// sent once per switch to enabled, not on every update.
			if (m_AllSkillLearnButton.enabled && !isAllLearnSkill)
			{
				m_AllSkillLearnButton.enabled = false;
				m_AllSkillLearnButton.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
			}
			else if(!m_AllSkillLearnButton.enabled && isAllLearnSkill)
			{
				m_AllSkillLearnButton.enabled = true;
				m_AllSkillLearnButton.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f);
				MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_MERCENARY_SKILL_ABLE, 0.0f, null);
			}
			// Team DPS is refreshed on every call, whether or not the button changed.
			onMercenaryUpdate();
		}

		private void onBuyMercenaryData()
		{
			// Re-runs updateList so a newly bought mercenary's row and the next locked row are
			// revealed.
			m_MercenaryList.updateList(m_pMercenaryDataManager.MercenaryList);
		}

		public override void close()
		{
			m_MercenaryList.close();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// <para>desc : 동료부대 합성 팝업 표시</para>
		/// </summary>
		public void onClickOpenMercenaryManagementPopup()
		{
			// Both popup handlers ignore clicks while fewer than three mercenaries are open.
			if (!m_bOpenCombineMenu)
				return;

			PopupManager.instance.forcePopup(E_POPUP_TYPE.E_MERCENARY_MANAGE);
		}

		/// <summary>
		/// <para>desc : 동료부대 도감 팝업 표시</para>
		/// </summary>
		public void onClickOpenMercenaryLibraryPopup()
		{
			if (!m_bOpenCombineMenu)
				return;

			PopupManager.instance.forcePopup(E_POPUP_TYPE.E_MERCENARY_LIBRARY);
		}

		public void onClickAllLearnSkill()
		{
			m_pMercenaryDataManager.allSkillLearn();
			// Rechecks right after learning, so the button and DPS update without waiting for a
			// manager event.
			checkAllLearnSkill();
		}
		public override void action(float fElapsed)
		{
			m_MercenaryList.action(fElapsed);
		}

		public override void remove()
		{
			// The detachments match the subscriptions made in init, and the null check lets remove
			// run without a prior init.
			m_MercenaryList.remove();
			if (m_pMercenaryDataManager != null)
			{
				m_pMercenaryDataManager.onBuyMercenaryData -= onBuyMercenaryData;
				m_pMercenaryDataManager.onUpdateMercenaryManager -= checkAllLearnSkill;
			}
			GameDataManager.getInstance().onUpdateGold -= onUpdateGold;
			LocalizeManager.getInstance().onChangeLanguage -= onChangeLanguage;
			m_pMercenaryDataManager = null;
		}
	}
}
