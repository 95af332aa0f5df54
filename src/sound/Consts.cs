/*
 * Enums indexing the 22 sound effects and the background music tracks.
 */
using UnityEngine;

namespace com.alrivex.battlecat.sound
{
	public enum E_SOUND_EFFECT {
		E_EFFECT_01,
		E_EFFECT_02,
		E_EFFECT_03,
		E_EFFECT_04,
		E_EFFECT_05,
		E_EFFECT_06,
		E_EFFECT_07,
		E_EFFECT_08,
		E_EFFECT_09,
		E_EFFECT_10,
		E_EFFECT_11,
		E_EFFECT_12,
		E_EFFECT_13,
		E_EFFECT_14,
		E_EFFECT_15,
		E_EFFECT_16,
		E_EFFECT_17,
		E_EFFECT_18,
		E_EFFECT_19,
		E_EFFECT_20,
		E_EFFECT_21,
		E_EFFECT_22,
	}

	public enum E_SOUND_BGM {
		E_MENU,
		E_GAME_0,
		E_GAME_1,
		E_GAME_2,
		/// <summary>
		/// E_MAX follows the four tracks, so its value is 4.
		/// </summary>
		E_MAX,
	}


}
