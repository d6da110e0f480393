/*
 * Base class for monster AI states. It holds the entity, descriptor and controllers, and decides
 * when a state is done. SetupState must run before the state machine enters the state, because
 * Update reads the descriptor and completion value it stores. EndState does not leave the state
 * itself; it reports the end through CommunicateStateEndToStream, which the owning stream sets.
 */
using UnityEngine;

using Messaging;
using Messaging.EventSystem;

public class MonsterAIStateGeneric : GenericStateMachine.State {

	public MonsterAIStateGeneric(){}
	
	public MonsterAIEntity			m_MyEntity;	
	public AIStateDescriptor 		m_StateDescriptor;
	public MonsterController 		m_MonsterController;
	public AIController m_AIController;
	
	protected float 				m_TimeOnState;
	public float 					m_CoolDown;
	protected float 				m_StateCompletion;
	/// <summary>
	/// Set by MonsterAIStream to its step-finished handler; EndState invokes it.
	/// </summary>
	public System.Action 			CommunicateStateEndToStream;
	

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		m_MyEntity = (MonsterAIEntity)entity;
	}

	public virtual void SetupState(AIStateDescriptor descriptor)
	{
		m_TimeOnState = 0.0f;
		
		m_StateDescriptor = descriptor;
		
		m_StateCompletion = descriptor.completionOfState;
	}

	public override void Update(GenericStateMachine.GameEntity entity)
	{
		base.Update(entity);
		
		m_TimeOnState += Time.deltaTime;
		
		// Movement and teleport states end once the controller's reported completion reaches the
		// descriptor's value. Negative infinity from the controller is treated as no progress yet.
		if( m_StateDescriptor.completionType == AIStateDescriptor.CompletionType.MOVEMENT ||
			m_StateDescriptor.completionType == AIStateDescriptor.CompletionType.TELEPORT )
		{
			if( m_StateDescriptor.completionType == AIStateDescriptor.CompletionType.TELEPORT)
			{
				MessagingManager.Instance.DispatchEvent(DefaultChannels.AI,AIEvents.TELEPORT, null);
			}
			
			float currentCompletion = m_MonsterController.StateCompletion();
			if( currentCompletion != float.NegativeInfinity && currentCompletion >= m_StateCompletion)
			{
				EndState();	
			}	
		}
		
		else if ( m_StateDescriptor.completionType == AIStateDescriptor.CompletionType.TIME )
		{
			// Time-based states end on the first frame after the elapsed time passes the value;
			// with 2.0, that is the frame where the total passes 2 seconds.
			if( m_TimeOnState > m_StateCompletion)
			{
				EndState();	
			}
		}
	}

	public void NotifyAnimationEnded()
	{
		EndState();	
	}

	/// <summary>
	/// Height is frozen before the callback runs, since the stream's handler can start the next
	/// state immediately.
	/// </summary>
	public void EndState()
	{
		m_MonsterController.m_HeightController.FreezeHeight();
		
		if ( m_StateDescriptor.m_CommunicateOtherAIs)
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS,CameraModeCommunicationTriggerEvent.AI_COMMUNICATION_EVENT,new CameraModeCommunicationTriggerEvent(m_MonsterController, m_StateDescriptor));
		}
		if(CommunicateStateEndToStream != null)
		{
			CommunicateStateEndToStream();		
		}
	}

	public override void Exit (GenericStateMachine.GameEntity entity)
	{
		base.Exit (entity);
		
		m_MonsterController.StopMonsterMovement();

	}
}
