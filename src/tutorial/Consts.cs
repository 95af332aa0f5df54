/*
 * Tutorial steps, plus a callback that reports which step has finished.
 */
namespace com.alrivex.battlecat.tutorial
{
	public enum E_TUTORIAL {
		E_BASE,
		E_LEVEL_UP,
		E_MERCENARY_BUY,
		E_TREASURE,
		E_HERO_SKILL,
		E_HERO_MANAGER,
		E_MERCENARY_COMBINE,
		E_ELF,
		/// <summary>
		/// E_MAX is 8, the step count; E_NONE comes after it with value 9.
		/// </summary>
		E_MAX,
		E_NONE,
	}

	public delegate void onEndFlowTutorial(E_TUTORIAL eTutorial);
}
