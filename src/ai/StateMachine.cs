/*
 * Drives one owner through states: update runs the optional global state and then the current
 * state each tick, changeState exits the old state before entering the new one, and messages go
 * only to the current state. setCurrentState has to set the first state, because changeState does
 * nothing while there is no current state.
 */
using UnityEngine;

using com.alrivex.battlecat.message;

namespace com.alrivex.battlecat.ai
{
	public class StateMachine<T>
	{
		private T m_owner;
		private State<T> m_currentState;

		private State<T> m_previousState;
		private State<T> m_globalState;

		public StateMachine(T pOwner)
		{
			m_owner = pOwner;
		}

		public void remove(T pOwner)
		{
			m_owner = pOwner;
			m_currentState = null;
			m_previousState = null;
			m_globalState = null;
		}

		public void update(float fElapsed = 0)
		{
			if (m_globalState != null)
			{
				m_globalState.execute(m_owner, fElapsed);
			}

			if (m_currentState != null)
			{
				m_currentState.execute(m_owner, fElapsed);
			}
		}

		public void changeState(State<T> pNewState)
		{
			// Does nothing when there is no current state or the new state is the same one, so a
			// state is never exited and re-entered here.
			if (m_currentState == null || (pNewState == m_currentState))
				return;

			// Keeping the outgoing state lets revertToPreviousState swap back; two reverts in a
			// row alternate between the same pair of states.
			m_previousState = m_currentState;
			m_currentState.exit(m_owner);
			m_currentState = pNewState;
			m_currentState.enter(m_owner);
		}

		/// <summary>
		/// Runs enter on the current state again without calling exit first.
		/// </summary>
		public void refreashState()
		{
			if (m_currentState == null)
				return;
			m_currentState.enter(m_owner);
		}

		public void revertToPreviousState()
		{
			changeState(m_previousState);
		}

		public bool isInState(State<T> pState)
		{
			if (m_currentState == pState) return true;
			return false;
		}

		/// accessors
		public State<T> getCurrentState
		{
			get { return m_currentState; }
		}

		public State<T> getGlobalState
		{
			get { return m_globalState; }
		}

		public State<T> getPreviousState
		{
			get { return m_previousState; }
		}

		public bool onMessage(Telegram telegram)
		{
			if (m_currentState == null)
				return false;
			return m_currentState.onMessage(telegram);
		}

		public void setCurrentState(State<T> pState)
		{
			if (m_currentState != null)
			{
				m_currentState.exit(m_owner);
			}
			m_currentState = pState;
			m_currentState.enter(m_owner);
		}

		public void setGlobalState(State<T> pState)
		{
			m_globalState = pState;
		}

		public void setPreviousState(State<T> pState)
		{
			m_previousState = pState;
		}
	}
}
