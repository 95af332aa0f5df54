/*
 * Runs the options popup. Opening it puts the user id from FirebaseServer into the version label,
 * shows only the Google sign-in button with its state from PlatformManager, and starts a coroutine
 * that sets the sound and push toggles from the locally stored options. Each toggle handler flips
 * its option in LocalServer, applies it to the sound or push manager, updates the toggle and saves
 * the options at once. Network actions first check the internet flag and the server connection,
 * and show a message popup when either is off; social features instead require a platform login.
 */
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.message;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.sound;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using com.alrivex.battlecat.ui.common;

namespace com.alrivex.battlecat.popup
{
	public class PopupOption : Popup
	{
		public UIToggleButton m_BgmToggle;

		public UIToggleButton m_FxToggle;

		public UIToggleButton m_PushToggle;

		public WebView_PlugIn m_WebViewObject;

		public UIToggleButton m_GoogleButton;

		public UIToggleButton m_GameCenterButton;

		public Text m_TfGoogle;

		public Text m_TfGameCenter;

		public Text m_TfVersion;

		private void Awake()
		{
			PopupType = E_POPUP_TYPE.E_OPTION;
		}

		public override void open()
		{
			base.open();
			setLogin();
			StartCoroutine(initToggle());
		}

		private void setLogin()
		{
			// The version label is used here to show the user id.
			m_TfVersion.text = Singleton<FirebaseServer>.Instance.UserId;
			m_GoogleButton.gameObject.SetActive(true);
			m_GameCenterButton.gameObject.SetActive(false);
			m_TfGoogle.gameObject.SetActive(true);
			m_TfGameCenter.gameObject.SetActive(false);
			if (Singleton<PlatformManager>.Instance.isLogin())
			{
				m_GoogleButton.setOn(true);
			}
			else
			{
				m_GoogleButton.setOn(false);
			}
		}

		private IEnumerator initToggle()
		{
			// If any toggle is null, the coroutine waits a single frame before setting the
			// toggles.
			if (m_BgmToggle == null || m_FxToggle == null || m_PushToggle == null)
			{
				yield return null;
			}
			m_BgmToggle.setOn(LocalServer.getInstance().getLocalOption.isBgm);
			m_FxToggle.setOn(LocalServer.getInstance().getLocalOption.isFx);
			m_PushToggle.setOn(LocalServer.getInstance().getLocalOption.isPush);
		}

		public void onClickBgm()
		{
			// The stored flag is flipped first and every later step reads it back, so the sound
			// manager, the toggle and the saved data all get the same new value.
			LocalServer.getInstance().getLocalOption.isBgm = !LocalServer.getInstance().getLocalOption.isBgm;
			if (LocalServer.getInstance().getLocalOption.isBgm)
			{
				SoundManager.instance.BgmOn();
			}
			else
			{
				SoundManager.instance.BgmOff();
			}
			m_BgmToggle.setOn(LocalServer.getInstance().getLocalOption.isBgm);
			LocalServer.getInstance().saveOptionData();
		}

		public void onClickFx()
		{
			LocalServer.getInstance().getLocalOption.isFx = !LocalServer.getInstance().getLocalOption.isFx;
			if (LocalServer.getInstance().getLocalOption.isFx)
			{
				SoundManager.instance.EffectOn();
			}
			else
			{
				SoundManager.instance.EffectOff();
			}
			m_FxToggle.setOn(LocalServer.getInstance().getLocalOption.isFx);
			LocalServer.getInstance().saveOptionData();
		}

		public void onClickLang()
		{
			PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SELECT_LANG);
		}

		public void onClickPush()
		{
			LocalServer.getInstance().getLocalOption.isPush = !LocalServer.getInstance().getLocalOption.isPush;
			m_PushToggle.setOn(LocalServer.getInstance().getLocalOption.isPush);
			Singleton<PushNotiManager>.Instance.setNotiState(LocalServer.getInstance().getLocalOption.isPush);
			LocalServer.getInstance().saveOptionData();
		}

		public void onClickTodayAttend()
		{
			// Both the internet flag and the server connection must be true; otherwise a failure
			// message replaces the popup. The save, load and platform handlers use the same check.
			if (!GameTimer.Instance.isConnectInternet || !Singleton<PlatformManager>.Instance.IsConeectedServer)
			{
				openNotiPopup(LocalizeManager.getInstance().getText("TEXT_GAME_FAILED_DESC"));
			}
			else
			{
				PopupManager.instance.forcePopup(E_POPUP_TYPE.E_TODAY_ATTEND);
			}
		}

		public void onClickSave()
		{
			if (!GameTimer.Instance.isConnectInternet || !Singleton<PlatformManager>.Instance.IsConeectedServer)
			{
				openNotiPopup(LocalizeManager.getInstance().getText("TEXT_GAME_FAILED_DESC"));
			}
			else
			{
				PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SAVE_DATA);
			}
		}

		public void onClickLoad()
		{
			if (!GameTimer.Instance.isConnectInternet || !Singleton<PlatformManager>.Instance.IsConeectedServer)
			{
				openNotiPopup(LocalizeManager.getInstance().getText("TEXT_GAME_FAILED_DESC"));
			}
			else
			{
				PopupManager.instance.forcePopup(E_POPUP_TYPE.E_LOAD_DATA);
			}
		}

		public void onClickAchivement()
		{
			// Without a platform login, a guest warning is shown instead of the achievement
			// screen; onClickRanking follows the same rule.
			if (!Singleton<PlatformManager>.Instance.isLogin())
			{
				openNotiPopup(LocalizeManager.getInstance().getText("TEXT_WARN_GUEST_SOCIAL"));
			}
			else
			{
				Singleton<PlatformManager>.Instance.showAchievement();
			}
		}

		public void onClickRanking()
		{
			if (!Singleton<PlatformManager>.Instance.isLogin())
			{
				openNotiPopup(LocalizeManager.getInstance().getText("TEXT_WARN_GUEST_SOCIAL"));
			}
			else
			{
				Singleton<PlatformManager>.Instance.showRanking();
			}
		}

		private void openNotiPopup(string szDesc)
		{
			// Every message in this class goes through the shop-common popup, which only shows the
			// given text. The cast expects forcePopup to return a PopupShopCommon for this type.
			PopupShopCommon popupShopCommon = PopupManager.instance.forcePopup(E_POPUP_TYPE.E_SHOP_COMMON) as PopupShopCommon;
			popupShopCommon.setData(szDesc);
		}

		public void onClickPlatform()
		{
			if (!GameTimer.Instance.isConnectInternet || !Singleton<PlatformManager>.Instance.IsConeectedServer)
			{
				openNotiPopup(LocalizeManager.getInstance().getText("TEXT_GAME_FAILED_DESC"));
			}
			else if (Singleton<PlatformManager>.Instance.isLogin())
			{
				// When signed in, the platform button opens the logout popup; when signed out, it
				// switches to platform login by way of the title scene.
				PopupManager.instance.forcePopup(E_POPUP_TYPE.E_LOGOUT);
			}
			else
			{
				// When signed out, the platform login type is stored and saved before the title scene
				// loads, so the title screen reads the new type.
				LocalServer.getInstance().getLocalLoginInfo.LoginType = (int)DefineType.eLoginType.PLATFORM;
				LocalServer.getInstance().SaveLoginInfo();
				MessageDispatcher.getInstance().dispatchMessage(null, null, E_MESSAGETYPE.E_SCENE_CHANGE_TITLE, 0f, null);
			}
		}

		public void onClickNotice()
		{
			m_WebViewObject.StartWebView(WEB_VIEW_TYPE.NOTICE_TYPE);
		}

		public void onClickCoupon()
		{
		}

		public void onClickMyInfo()
		{
			PopupManager.instance.forcePopup(E_POPUP_TYPE.E_MY_INFO);
		}

		public void onClickRecover()
		{
		}

		public void onClickClause()
		{
		}

		public void onClickSupport()
		{
			// The network loading overlay stays up until KeyUpdate reports back. The help web view
			// opens only on success; on failure the overlay is just removed.
			SceneChanger.instance.startNetworkLoading();
			StartCoroutine(Singleton<MemoryServerManager>.Instance.KeyUpdate(delegate(bool bSucess)
			{
				SceneChanger.instance.endNetworkLoading();
				if (bSucess)
				{
					m_WebViewObject.StartWebView(WEB_VIEW_TYPE.HELP_TYPE);
				}
			}));
		}

		public void onClickFacebook()
		{
			// Opens the game's social page in the external browser.
			Application.OpenURL("https://www.facebook.com/BattleCatsRangers/");
		}

		public void onClickTwitter()
		{
			Application.OpenURL("https://twitter.com/BattleCats_RGR");
		}
	}
}
