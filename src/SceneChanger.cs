using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.alrivex.battlecat
{
	/// <summary>
	/// The loading overlays and the scene change. Keeps one persistent instance across scene
	/// loads, as SoundManager does; later copies destroy themselves in Awake.
	/// </summary>
	public class SceneChanger : MonoBehaviour
	{
		public static SceneChanger instance = null;

		/// <summary>
		/// Covers the screen from a scene change until GameScene starts the game.
		/// </summary>
		public GameObject m_Loading;

		/// <summary>
		/// Shown while the hero walks from a cleared mini boss to the boss floor.
		/// </summary>
		public GameObject m_StageChangeLoading;

		/// <summary>
		/// Shown while a store, ad or server answer is awaited.
		/// </summary>
		public GameObject m_NetworkLoading;

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else if (instance != this)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}

		public void able()
		{
			m_Loading.SetActive(true);
		}

		public void disable()
		{
			m_Loading.SetActive(false);
		}

		public void StartStageChangeLoading()
		{
			m_StageChangeLoading.SetActive(true);
		}

		public void EndStageChangeLoading()
		{
			m_StageChangeLoading.SetActive(false);
		}

		public void startNetworkLoading()
		{
			m_NetworkLoading.SetActive(true);
		}

		public void endNetworkLoading()
		{
			m_NetworkLoading.SetActive(false);
		}

		/// <summary>
		/// The loading cover goes up first; the new scene's GameScene takes it down once the game
		/// starts.
		/// </summary>
		public void ChangeScene(string szSceneName)
		{
			able();
			SceneManager.LoadScene(szSceneName);
		}
	}
}
