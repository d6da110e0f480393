/*
 * Runs the ordered states of one stream descriptor one step at a time and tracks the stream's
 * cooldown. StartStreamStep sets up the state at the current index, hooks StateFinished to that
 * state's end callback, and hands it to the controller. StateFinished advances the index, then
 * either starts the next step or reports the stream finished and starts the cooldown. An interrupt
 * can be put off while a synced animation plays.
 */
using UnityEngine;

public class MonsterAIStream {

	private enum AnimationSyncState
	{
		SYNCED,
		AWAITING_SYNC,
		NONE
	}
	
	public AIStateStreamDescriptor aiStreamDescriptor;
	int m_CurrentStreamIndice = 0;

	private AnimationSyncState m_SyncState = AnimationSyncState.NONE;
	
	/// <summary>
	/// Counts down in Update. It starts at zero, so a new stream is available, and is set to the
	/// descriptor's cooldown when the stream ends or is interrupted.
	/// </summary>
	private float streamCoolDownTimmer;
		
	MonsterAIStateGeneric m_CurrentState;

	private AIController m_AIController;

	public MonsterAIStream ( AIStateStreamDescriptor stream, AIController manager)
	{
		m_AIController = manager;
		aiStreamDescriptor = stream;
	}

	public bool IsOnCoolDown()
	{
		return streamCoolDownTimmer > 0.0f;
	}
	
	public void RestartStream ()
	{
		m_CurrentStreamIndice = 0; // reset stream to begin
	}

	/// <summary>
	/// Wraps around to the first state after the last one.
	/// </summary>
	public AIStateDescriptor GetNextStateDescriptor()
	{
		if ( m_CurrentStreamIndice < aiStreamDescriptor.stateStream.Count - 1 )
		{
			return aiStreamDescriptor.stateStream[m_CurrentStreamIndice + 1];
		}

		return aiStreamDescriptor.stateStream[0];
	}

	public void StartStreamStep()
	{
		// play out waiting animation
		if( m_SyncState == AnimationSyncState.AWAITING_SYNC)
		{
			m_SyncState = AnimationSyncState.SYNCED;
			m_AIController.HandleSyncedStateInterrupt();
		}
		else
		{
			m_CurrentState = m_AIController.GetStateOfType(aiStreamDescriptor.stateStream[ m_CurrentStreamIndice ].GetDescriptorState());
			
			m_CurrentState.SetupState(aiStreamDescriptor.stateStream[ m_CurrentStreamIndice ]);

			// Interpolation needs both this step and the next one to be movement; the cast assumes
			// movement states are walk states.
			if( m_CurrentState.m_StateDescriptor.stateType.Equals(AIStateDescriptor.AIState.MOVEMENT) && m_CurrentState.m_StateDescriptor.interpolate)
			{
				AIStateDescriptor next = GetNextStateDescriptor();

				if( next.stateType.Equals(AIStateDescriptor.AIState.MOVEMENT) )
				{
					MonsterAIStateWalk w = (MonsterAIStateWalk)m_CurrentState;
					w.SetupInterpolate( m_AIController.GetAIWaypoint(next.stateDestination).position);
				}
			}

			// Clearing first leaves StateFinished as the only handler, so an instance used before
			// keeps no older handler.
			if(m_CurrentState.CommunicateStateEndToStream != null)
			{
				m_CurrentState.CommunicateStateEndToStream = null;
			}
			
			m_CurrentState.CommunicateStateEndToStream += StateFinished;
			m_AIController.ChangeState(m_CurrentState);
		}
	}


	public bool InterruptStream()
	{
		// If a synced animation has not synced yet, the interrupt is refused and marked as
		// awaiting.
		if( m_CurrentState.m_StateDescriptor.syncedAnimation && m_SyncState != AnimationSyncState.SYNCED )
		{
			m_SyncState = AnimationSyncState.AWAITING_SYNC;
			return false;
		}

		m_SyncState = AnimationSyncState.NONE;	

		streamCoolDownTimmer = aiStreamDescriptor.coolDown;
		
		return true;
	}
	
	
	public void NotifyAnimationEnded()
	{
		m_CurrentState.NotifyAnimationEnded();
	}
	
	void StateFinished()
	{
		m_CurrentStreamIndice++;

		m_AIController.StateFinished();
		
		// Example: with three states, the end of the third raises the index to 3, so the cooldown
		// starts and the controller is told the stream ended.
		if ( m_CurrentStreamIndice >= aiStreamDescriptor.stateStream.Count )
		{
			streamCoolDownTimmer = aiStreamDescriptor.coolDown;
			m_AIController.StreamFinished();
		}

		else
		{
			
			StartStreamStep();
		}
	}

	public void Update()
	{
		streamCoolDownTimmer -= Time.deltaTime;
	}
}
