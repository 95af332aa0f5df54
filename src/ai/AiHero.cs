/*
 * Six singleton states drive a HeroUnit. Each class builds one static instance, and getInstance
 * hands that same object to every hero, so the states carry no per-hero data; everything lives in
 * the HeroUnit passed in. Each override forwards to exactly one HeroUnit method, and execute
 * passes fElapsed through unchanged.
 */
using com.alrivex.battlecat.game;

namespace com.alrivex.battlecat.ai
{
	/// <summary>
	/// Hero states: enter plays the unit's motion, execute runs its per-frame method; the unit
	/// itself decides every change of state.
	/// </summary>
	public class AiHeroIdle : State<HeroUnit>
	{
		/// <summary>
		/// Built once when the class is first used and never replaced. Any field added to a state
		/// would be shared by all heroes.
		/// </summary>
		private static AiHeroIdle m_pInstance = new AiHeroIdle();

		public static AiHeroIdle getInstance()
		{
			return m_pInstance;
		}

		public override void enter(HeroUnit pUnit)
		{
			pUnit.setIdleState();
		}
	}

	public class AiHeroMove : State<HeroUnit>
	{
		private static AiHeroMove m_pInstance = new AiHeroMove();

		public static AiHeroMove getInstance()
		{
			return m_pInstance;
		}

		public override void enter(HeroUnit pUnit)
		{
			pUnit.setMoveState();
		}

		public override void execute(HeroUnit pUnit, float fElapsed)
		{
			pUnit.move(fElapsed);
		}
	}

	public class AiHeroAttack : State<HeroUnit>
	{
		private static AiHeroAttack m_pInstance = new AiHeroAttack();

		public static AiHeroAttack getInstance()
		{
			return m_pInstance;
		}

		public override void enter(HeroUnit pUnit)
		{
			pUnit.setAttackState();
		}

		public override void execute(HeroUnit pUnit, float fElapsed)
		{
			pUnit.attack(fElapsed);
		}
	}

	public class AiHeroBackMove : State<HeroUnit>
	{
		private static AiHeroBackMove m_pInstance = new AiHeroBackMove();

		public static AiHeroBackMove getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Defines no enter, unlike AiHeroMove, so this class makes no set...State call on the unit
		/// when the state is entered.
		/// </summary>
		public override void execute(HeroUnit pUnit, float fElapsed)
		{
			pUnit.moveTargetBack(fElapsed);
		}
	}

	public class AiHeroStartMotion : State<HeroUnit>
	{
		private static AiHeroStartMotion m_pInstance = new AiHeroStartMotion();

		public static AiHeroStartMotion getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Also defines no enter; all of this state's work happens in startMotion each frame.
		/// </summary>
		public override void execute(HeroUnit pUnit, float fElapsed)
		{
			pUnit.startMotion(fElapsed);
		}
	}

	public class AiHeroClearMiniBoss : State<HeroUnit>
	{
		private static AiHeroClearMiniBoss m_pInstance = new AiHeroClearMiniBoss();

		public static AiHeroClearMiniBoss getInstance()
		{
			return m_pInstance;
		}

		/// <summary>
		/// Plays the same motion as AiHeroMove. Only execute differs, calling moveMiniBossClear
		/// instead of move.
		/// </summary>
		public override void enter(HeroUnit pUnit)
		{
			pUnit.setMoveState();
		}

		public override void execute(HeroUnit pUnit, float fElapsed)
		{
			pUnit.moveMiniBossClear(fElapsed);
		}
	}
}
