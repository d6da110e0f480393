/*
 * Runs one State at a time: SetState exits the old state before entering the new one, and Unity's
 * Update and LateUpdate go to the current state.
 */
using UnityEngine;

namespace GenericStateMachine
{
	public class GameEntity : MonoBehaviour
	{
		private State m_CurrentState;

		public virtual void Awake()
		{
			// An empty starting State, which is never entered, keeps Update from meeting null.
			m_CurrentState = new State();
		}

		public void SetState( State state )
		{
			if( m_CurrentState != null )
			{
				m_CurrentState.Exit( this );
			}

			m_CurrentState = state;
			m_CurrentState.Enter( this );
		}

		public State GetCurrentState()
		{
			return m_CurrentState;
		}

		public virtual void Update()
		{
			m_CurrentState.Update( this );
		}

		public virtual void LateUpdate()
		{
			m_CurrentState.LateUpdate( this );
		}
	}
}
