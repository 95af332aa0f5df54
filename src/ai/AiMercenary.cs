/*
 * Eight singleton states drive a MercenaryUnit. Each is one static instance from getInstance,
 * shared by every mercenary, so all per-unit data stays in the unit passed in. Each enter and
 * execute forwards to a single MercenaryUnit method, with fElapsed passed on unchanged.
 * AttackFoward, AttackBack and AttackWait each pair their own set...State call with
 * attackMoveFoward, attackMoveBack and attackCheckDelay. Exclude and Join reuse setMoveState and
 * differ only in their frame methods, excludeMove and startMove.
 */
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.ai
{
	/// <summary>
	/// Mercenary states: enter plays the unit's motion, execute runs its per-frame method; the unit
	/// itself decides every change of state.
	/// </summary>
	public class AiMercenaryIdle : State<MercenaryUnit>
	{
		/// <summary>
		/// Shared by every mercenary that enters idle, so it must never hold unit data.
		/// </summary>
		private static AiMercenaryIdle m_pInstance = new AiMercenaryIdle();

		public static AiMercenaryIdle getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Idle defines no execute, so this class runs no per-frame MercenaryUnit method while the
		/// unit stays idle.
		/// </summary>
		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setIdleState();
		}
	}

	public class AiMercenaryMove : State<MercenaryUnit>
	{
		private static AiMercenaryMove m_pInstance = new AiMercenaryMove();

		public static AiMercenaryMove getInstance()
		{
			return m_pInstance;
		}

		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setMoveState();
		}

		public override void execute(MercenaryUnit pUnit, float fElapsed)
		{
			pUnit.move(fElapsed);
		}
	}

	public class AiMercenaryAttack : State<MercenaryUnit>
	{
		private static AiMercenaryAttack m_pInstance = new AiMercenaryAttack();

		public static AiMercenaryAttack getInstance()
		{
			return m_pInstance;
		}

		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setAttackState();
		}

		public override void execute(MercenaryUnit pUnit, float fElapsed)
		{
			pUnit.attack(fElapsed);
		}
	}

	public class AiMercenaryAttackFoward : State<MercenaryUnit>
	{
		private static AiMercenaryAttackFoward m_pInstance = new AiMercenaryAttackFoward();

		public static AiMercenaryAttackFoward getInstance()
		{
			return m_pInstance;
		}

		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setAttackFowardState();
		}

		public override void execute(MercenaryUnit pUnit, float fElapsed)
		{
			pUnit.attackMoveFoward(fElapsed);
		}
	}

	public class AiMercenaryAttackBack : State<MercenaryUnit>
	{
		private static AiMercenaryAttackBack m_pInstance = new AiMercenaryAttackBack();

		public static AiMercenaryAttackBack getInstance()
		{
			return m_pInstance;
		}

		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setAttackBackState();
		}

		public override void execute(MercenaryUnit pUnit, float fElapsed)
		{
			pUnit.attackMoveBack(fElapsed);
		}
	}

	public class AiMercenaryAttackWait : State<MercenaryUnit>
	{
		private static AiMercenaryAttackWait m_pInstance = new AiMercenaryAttackWait();

		public static AiMercenaryAttackWait getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Has its own set call, separate from setAttackState, and its frame method is
		/// attackCheckDelay rather than attack.
		/// </summary>
		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setAttackWaitState();
		}

		public override void execute(MercenaryUnit pUnit, float fElapsed)
		{
			pUnit.attackCheckDelay(fElapsed);
		}
	}

	public class AiMercenaryExclude : State<MercenaryUnit>
	{
		private static AiMercenaryExclude m_pInstance = new AiMercenaryExclude();

		public static AiMercenaryExclude getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Plays the same motion as AiMercenaryMove; only excludeMove each frame sets this state
		/// apart.
		/// </summary>
		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setMoveState();
		}

		public override void execute(MercenaryUnit pUnit, float fElapsed)
		{
			pUnit.excludeMove(fElapsed);
		}
	}

	public class AiMercenaryJoin : State<MercenaryUnit>
	{
		private static AiMercenaryJoin m_pInstance = new AiMercenaryJoin();

		public static AiMercenaryJoin getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Same entry as Move and Exclude; startMove in execute is all that tells Join apart.
		/// </summary>
		public override void enter(MercenaryUnit pUnit)
		{
			pUnit.setMoveState();
		}

		public override void execute(MercenaryUnit pUnit, float fElapsed)
		{
			pUnit.startMove(fElapsed);
		}
	}
}
