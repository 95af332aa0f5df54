using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.ai
{
	/// <summary>
	/// Elf states: enter plays the unit's motion, execute runs its per-frame method; the unit
	/// itself decides every change of state.
	/// </summary>
	public class AiElfIdle : State<ElfUnit>
	{
		private static AiElfIdle m_pInstance = new AiElfIdle();

		public static AiElfIdle getInstance()
		{
			return m_pInstance;
		}

		public override void enter(ElfUnit pUnit)
		{
			pUnit.setIdleState();
		}
	}

	public class AiElfMove : State<ElfUnit>
	{
		private static AiElfMove m_pInstance = new AiElfMove();

		public static AiElfMove getInstance()
		{
			return m_pInstance;
		}

		public override void enter(ElfUnit pUnit)
		{
			pUnit.setMoveState();
		}

		public override void execute(ElfUnit pUnit, float fElapsed)
		{
			pUnit.move(fElapsed);
		}
	}

	public class AiElfAttack : State<ElfUnit>
	{
		private static AiElfAttack m_pInstance = new AiElfAttack();

		public static AiElfAttack getInstance()
		{
			return m_pInstance;
		}

		public override void enter(ElfUnit pUnit)
		{
			pUnit.setAttackState();
		}

		public override void execute(ElfUnit pUnit, float fElapsed)
		{
			pUnit.attack(fElapsed);
		}
	}
}
