/*
 * Keeps the game's audio keyed by enum: sound effects and the menu BGM are loaded as clips when
 * init runs, while the in-game BGM tracks are kept only as Resources paths. A caller can look up a
 * path, load that clip itself and hand it back through setBgm. init must run before any getter,
 * since each getter indexes a dictionary and throws for a key that was never filled.
 */
using UnityEngine;

using System.Collections.Generic;

namespace com.alrivex.battlecat.sound
{
	public class SoundClipList
	{
		private Dictionary<E_SOUND_EFFECT, AudioClip> m_pEfxList;

		private Dictionary<E_SOUND_BGM, AudioClip> m_pBgmList;
        private Dictionary<E_SOUND_BGM, string> m_pBgmFileList;

        public SoundClipList()
        {
        }

		/// <summary>
		/// Calling it again keeps the existing dictionaries and overwrites their entries.
		/// </summary>
		public void init()
		{
			if(m_pEfxList == null) m_pEfxList = new Dictionary<E_SOUND_EFFECT, AudioClip>();
			if(m_pBgmList == null) m_pBgmList = new Dictionary<E_SOUND_BGM, AudioClip>();
            if (m_pBgmFileList == null) m_pBgmFileList = new Dictionary<E_SOUND_BGM, string>();
	
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_01] = Resources.Load<AudioClip>("Sounds/Fx/Effect01");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_02] = Resources.Load<AudioClip>("Sounds/Fx/Effect02");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_03] = Resources.Load<AudioClip>("Sounds/Fx/Effect03");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_04] = Resources.Load<AudioClip>("Sounds/Fx/Effect04");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_05] = Resources.Load<AudioClip>("Sounds/Fx/Effect05");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_06] = Resources.Load<AudioClip>("Sounds/Fx/Effect06");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_07] = Resources.Load<AudioClip>("Sounds/Fx/Effect07");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_08] = Resources.Load<AudioClip>("Sounds/Fx/Effect08");
			m_pEfxList[E_SOUND_EFFECT.E_EFFECT_09] = Resources.Load<AudioClip>("Sounds/Fx/Effect09");

            m_pBgmList[E_SOUND_BGM.E_MENU] = Resources.Load<AudioClip>("Sounds/BGM/BGM_Menu");
            // Only the paths are registered here, so getBgm for these keys fails until setBgm has
            // stored a clip.
            m_pBgmFileList[E_SOUND_BGM.E_GAME_0] = "Sounds/BGM/BGM_Game_0";
            m_pBgmFileList[E_SOUND_BGM.E_GAME_1] = "Sounds/BGM/BGM_Game_1";
            m_pBgmFileList[E_SOUND_BGM.E_GAME_2] = "Sounds/BGM/BGM_Game_2";
        }

		public AudioClip getEffect(E_SOUND_EFFECT eEffect) { return m_pEfxList[ eEffect ]; }

		public AudioClip getBgm(E_SOUND_BGM eBgm) { return m_pBgmList[ eBgm ]; }
		/// <summary>
		/// Adds or replaces the clip for eBgm.
		/// </summary>
		public void setBgm(E_SOUND_BGM eBgm, AudioClip pBgm) { m_pBgmList[ eBgm ] = pBgm; }

        public string getBgmFileName(E_SOUND_BGM eBgm)      {   return m_pBgmFileList [eBgm];   }
        /// <summary>
        /// Fixed at 4, matching the menu clip plus the three game paths that init registers.
        /// </summary>
        public int bgmLength()          {   return 4;  }
    }
}
