/*
 * The kinds of message sent between game objects, plus the delegate types for handling and
 * dispatching them.
 */
using UnityEngine;

namespace com.alrivex.battlecat.message
{
	public enum E_MESSAGETYPE {
		/// <summary>
		/// Members have no explicit values, so each kind's value is its position, starting at zero.
		/// </summary>
		E_FIND_MONSTER_HERO,
		E_FIND_MONSTER_MERCENARY,
		E_CURRENT_CHAPTER_HERO,
		E_CURRENT_CHAPTER_MERCENARY,
		E_NEXT_CHAPTER_HERO,
		E_STAGE_CLEAR,
		E_NEXT_STAGE,
		E_BOSS_STAGE,
		E_DEAD_MONSTER,
		E_ATTACK_HERO_ENEMY,
		E_NEXT_CHAPTER_MERCENARY,
		E_NEXT_CHAPTER_ELF,
		E_ATTACK_ELF_00,
		E_LOAD_MAP_RESOURCE_COMPLETE,
		E_LOSE_BOSS,
		E_CHALLENGE_BOSS,
		E_RESURRECTION,
		E_VIRTUAL_RESURRECTION,
		E_RESET_COOLTIME,
		E_MORTAL_BLOW,
		E_GHOST_SKILL_ATTACK,
		E_ATTACK_DAMAGE,
		E_ADS_GOLD_FROM_SHOP,
		E_ADS_CASH_FROM_SHOP,
		E_ACQUIRE_OFFLINE_GOLD,
		E_ADS_ELF_CLICK,
		E_MERCENARY_STERN,
		E_SPECIAL_ATTACK,
		E_GET_GOLD,
		E_HERO_LEVEL_UP,
		E_HERO_ATTACK_ABLE,
		E_MERCENARY_BUY,
		E_MERCENARY_LEVEL_UP,
		E_MERCENARY_SKILL_ABLE,
		E_MERCENARY_SKILL_OPEN,
		E_SCENE_CHANGE_TITLE,
		E_REWARD_ADS_START,
		E_REWARD_ADS_END_SUCCESS,
		E_REWARD_ADS_END_FAIL,
		E_WEBVIEW_START,
		E_WEBVIEW_END,
		E_RESUME_GAME,
		/// <summary>
		/// E_MAX sits after the last kind, so its value, 42, equals the number of message kinds.
		/// </summary>
		E_MAX,
	}

	/// <summary>
	/// A handler receives the whole Telegram, not just the message kind.
	/// </summary>
	public delegate void messageHandler(Telegram msg);
	
	/// <summary>
	/// The data payload is optional and defaults to null, so every handler must cope with a null
	/// string.
	/// </summary>
	public delegate void onDispatchMessage(
		double delay,
		GameObject sender,
		GameObject receiver,
		E_MESSAGETYPE msg,
		string data = null);
}
