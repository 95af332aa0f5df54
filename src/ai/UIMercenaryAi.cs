/*
 * Three singleton states drive the menu's UIMercenaryUnit, one shared instance each. Unlike the
 * battle states, they drop the fElapsed they receive, because idle, move and attack take no time
 * argument.
 */
using com.alrivex.battlecat.ui.menu;

namespace com.alrivex.battlecat.ai
{
	/// <summary>
	/// Menu mercenary states: execute runs the unit's per-frame method, which reads
	/// Time.deltaTime itself and picks the next state.
	/// </summary>
	public class UIMercenaryAiIdle : State<UIMercenaryUnit>
	{
		private static UIMercenaryAiIdle m_pInstance = new UIMercenaryAiIdle();

		public static UIMercenaryAiIdle getInstance()
		{
			return m_pInstance;
		}

		public override void enter(UIMercenaryUnit pUnit)
		{
			pUnit.aniIdleMotion();
		}

		/// <summary>
		/// Runs idle every frame, so the unit can leave the idle state from inside that call.
		/// </summary>
		public override void execute(UIMercenaryUnit pUnit, float fElapsed)
		{
			pUnit.idle();
		}
	}

	public class UIMercenaryAiMove : State<UIMercenaryUnit>
	{
		private static UIMercenaryAiMove m_pInstance = new UIMercenaryAiMove();

		public static UIMercenaryAiMove getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Move defines no enter, so, unlike Idle and Attack, this class makes no animation call
		/// when the state is entered.
		/// </summary>
		public override void execute(UIMercenaryUnit pUnit, float fElapsed)
		{
			pUnit.move();
		}
	}

	public class UIMercenaryAiAttack : State<UIMercenaryUnit>
	{
		private static UIMercenaryAiAttack m_pInstance = new UIMercenaryAiAttack();

		public static UIMercenaryAiAttack getInstance()
		{
			return m_pInstance;
		}

		public override void enter(UIMercenaryUnit pUnit)
		{
			pUnit.aniAttackMotion();
		}

		public override void execute(UIMercenaryUnit pUnit, float fElapsed)
		{
			pUnit.attack();
		}
	}
}
