/*
 * Idle state: Enter plays the Idle animation, and each Update points the navmesh agent at
 * m_Target. As soon as the target is farther away than the stopping distance, control is handed to
 * GoToTarget.
 */
using UnityEngine;
using GenericStateMachine;

public class OverworldCharacterStateIdle:State
{	
	private OverworldCharacterController m_Entity;
	public OverworldCharacterStateIdle(){}
	
	public override void Enter (GameEntity entity)
	{
		base.Enter (entity);
		m_Entity = (OverworldCharacterController)entity;
		m_Entity.m_AnimationController.Play( OverworldCharacterAnimationController.DefaultAnimation.Idle, OverworldCharacterAnimationController.AnimationType.None );
	}
	
	public override void Update (GameEntity entity)
	{
		base.Update (entity);
		
		// The destination is refreshed every frame so that a moving target, such as the main
		// character a secondary follows after a traverse, is tracked.
		m_Entity.m_NavmeshAgent.SetDestination( m_Entity.m_Target.position );
		
		if( m_Entity.m_NavmeshAgent.remainingDistance > m_Entity.m_NavmeshAgent.stoppingDistance )
		{
			m_Entity.GoToTarget();
		}
	}
	
	public override void Exit (GameEntity entity)
	{
		base.Exit (entity);	
	}
}
