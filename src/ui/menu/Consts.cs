/*
 * Menu tab and hero tab enums; E_CLOSE follows the five page tabs, with value 5.
 */
namespace com.alrivex.battlecat.ui.menu
{
	public enum E_MENU_TAB {
		E_HERO_PAGE,
		E_MERCENARY_PAGE,
		E_TREASURE_PAGE,
		E_SKILL_PAGE,
		E_SHOP_PAGE,
		E_CLOSE,
	}

	public enum E_HERO_TAB {
		E_WARRIOR,
		E_PRIEST,
		E_ARCHER,
	}
}
