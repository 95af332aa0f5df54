using System.Collections;
using UnityEngine;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.plugin;
using com.alrivex.battlecat.server;
using com.alrivex.battlecat.sound;

namespace com.alrivex.battlecat
{
	/// <summary>
	/// The boot scene "Title": server time, the plain tables, the saved player and language, the
	/// SDKs, then login with the stored login type, or the player's choice on a new install.
	/// On login complete it changes to the scene "Game".
	/// </summary>
	public class TitleScene : MonoBehaviour
	{
		/// <summary>
		/// Guest and Google login buttons, shown only while the login type is NONE.
		/// </summary>
		public GameObject m_LoginSelect;

		void Start()
		{
			m_LoginSelect.SetActive(false);
			StartCoroutine(boot());
		}

		IEnumerator boot()
		{
			yield return StartCoroutine(GameTimer.Instance.setServerStartTime(null));

			DataTableManager.getInstance().loadDataTable();
			LocalizeManager.getInstance().LangType = (E_LOCAL_TYPE)LocalServer.getInstance().getLocalOption.Language;

			SoundManager.instance.StartLoadBgm();
			while (!SoundManager.instance.isLoadBgm)
			{
				yield return null;
			}

			Singleton<FireBaseManager>.Instance.FireBaseInit();
			AdmobManager.Instance.InitAsSDK();
			Singleton<PushNotiManager>.Instance.InitPushNoti();

			if (LocalServer.getInstance().getLocalLoginInfo.LoginType == (int)DefineType.eLoginType.NONE)
			{
				SceneChanger.instance.disable();
				m_LoginSelect.SetActive(true);
			}
			else
			{
				Singleton<PlatformManager>.Instance.Login(onLoginComplete);
			}
		}

		public void onClickGuestLogin()
		{
			m_LoginSelect.SetActive(false);
			Singleton<PlatformManager>.Instance.GuestLogin(onLoginComplete);
		}

		public void onClickGoogleLogin()
		{
			m_LoginSelect.SetActive(false);
			Singleton<PlatformManager>.Instance.PlatformLogin(onLoginComplete);
		}

		void onLoginComplete()
		{
			SceneChanger.instance.ChangeScene("Game");
		}
	}
}
