/*
 * E_MAX equals the button count, one; the click callback takes no arguments.
 */
namespace com.alrivex.battlecat.ui
{
	public enum E_GAME_BUTTON {
		E_OFFLINE_GOLD,
		E_MAX,
	}

	public delegate void onClickCheckButton();
}
