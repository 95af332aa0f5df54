using UnityEngine;
using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ai
{
	public abstract class State<T>
	{
		public State()
		{

		}

		/// all states implement 3 basic methods
		/// this will execute when the state is entered
		public virtual void enter(T pUnit)
		{

		}

		/// this is the states normal update function
		public virtual void execute(T pUnit)
		{

		}

		/// <summary>
		/// StateMachine.update calls only this overload, so states must override it to run each
		/// frame.
		/// </summary>
		public virtual void execute(T pUnit, float fElapsed)
		{

		}

		/// this will execute when the state is exited
		public virtual void exit(T pUnit)
		{

		}

		/// this executes if the agent receives a message from the 
		/// message dispatcher
		public virtual bool onMessage(Telegram telegram)
		{
			return true;
		}
	}
}
