/*
 * A lazily created singleton that pools SpriteRenderer objects. It also holds shared string-keyed
 * dictionaries of textures, info text, unit models and sprite lists, which other code fills and
 * reads through its properties. getSpriteRenderer hands out a pooled renderer or creates a new
 * GameObject with one, and returnSpriteRenderer resets a renderer and puts it back. remove
 * destroys only the renderers sitting in the pool and leaves the dictionaries untouched.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using com.alrivex.battlecat.ai;
using com.alrivex.battlecat.data;

namespace com.alrivex.battlecat.game.unit
{
	public class UnitSpriteRendererContainer
	{
        private static UnitSpriteRendererContainer m_pInstance = null;

        /// <summary>
        /// Spirite Renderer List
        /// </summary>
        private List<SpriteRenderer> m_pSpriteRendererList = new List<SpriteRenderer>();

        /// <summary>
        /// Texture2D Dictionary
        /// </summary>
		private Dictionary<string, Texture2D> m_pTexture2DList = new Dictionary<string, Texture2D>();

        /// <summary>
        /// info file Dictionary
        /// </summary>
		private Dictionary<string, TextAsset> m_pTextureInfoList = new Dictionary<string, TextAsset>();

		private Dictionary<string, TextAsset> m_pUnitModelList = new Dictionary<string, TextAsset>();

        /// <summary>
        /// Sprite Dictionary
        /// </summary>
        private Dictionary<string, List<Sprite> > m_pSpriteList = new Dictionary<string, List<Sprite> >();

        /// <summary>
        /// thread
        /// </summary>
        private System.Threading.Thread thread;

        private UnitSpriteRendererContainer ()
		{
		}

        public void LoadSpriteContainer(onResourceLoadComplete pResourceLoadComplete)
        {
			// The callback is invoked at once on the calling thread, and nothing is loaded here.
			pResourceLoadComplete ();
        }

        private void UpdateThread()
        {
        }

        public SpriteRenderer getSpriteRenderer()
        {
            SpriteRenderer pRenderer = null;
            if (m_pSpriteRendererList.Count == 0)
            {
                pRenderer = new GameObject().AddComponent<SpriteRenderer>();
            }
            else
            {
                // Takes from the front of the list, where RemoveAt(0) shifts the remaining entries
                // down.
                pRenderer = m_pSpriteRendererList[0];

                m_pSpriteRendererList.RemoveAt(0);
            }

            // Pooled renderers are inactive, so each one is reactivated before it is handed out.
            pRenderer.gameObject.SetActive(true);
            return pRenderer;
        }

        /// <param name="pRenderer"></param>
        public void returnSpriteRenderer(SpriteRenderer pRenderer)
        {
            Color _color = pRenderer.color;
            // Alpha is restored to 1 and the sprite is cleared, so the next user starts from an
            // opaque, empty renderer.
            _color.a = 1;
            pRenderer.color = _color;
            pRenderer.sprite = null;
            pRenderer.gameObject.SetActive(false);

            m_pSpriteRendererList.Add(pRenderer);
        }

		public Dictionary<string, Texture2D> Texture2DList
		{
			get{ return m_pTexture2DList; }
		}

        public Dictionary<string, TextAsset> TextureInfoList
        {
            get { return m_pTextureInfoList; }
        }

		public Dictionary<string, TextAsset> UnitModelList
		{
			get{ return m_pUnitModelList; }
		}

		public Dictionary<string, List<Sprite> > SpriteList
		{
            get { return m_pSpriteList; }
        }

        public static UnitSpriteRendererContainer getInstance()
        {
            // The instance is created on the first call and reused after that.
            if (m_pInstance == null)
            {
                m_pInstance = new UnitSpriteRendererContainer ();
            }
            return m_pInstance;
        }

        public void remove()
        {
            for (int i = 0; i < m_pSpriteRendererList.Count; i++ )
            {
                // Unity's bool conversion on the component skips renderers whose objects have
                // already been destroyed.
                if (m_pSpriteRendererList[i]) { UnityEngine.Object.Destroy(m_pSpriteRendererList[i].gameObject); }
            }
            m_pSpriteRendererList.Clear();
        }
    }
}
