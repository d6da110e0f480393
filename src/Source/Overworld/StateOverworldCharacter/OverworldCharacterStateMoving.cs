/*
 * Walking state. Enter sends the navmesh agent to m_Target and plays Walk. Update stops the walk
 * on arrival and records the full path length once the path has been computed.
 * RemainingPathCompletion reports how much of that length is still left.
 */
using UnityEngine;
using GenericStateMachine;

public class OverworldCharacterStateMoving:State
{	
	private OverworldCharacterController m_Entity;
	public float m_PathCompletion;
	private float m_TotalPathLenght;
	private bool m_PathCalculated;
	
	public OverworldCharacterStateMoving(){}
	
	public override void Enter (GameEntity entity)
	{
		base.Enter (entity);
		m_Entity = (OverworldCharacterController)entity;
		m_Entity.m_NavmeshAgent.SetDestination( m_Entity.m_Target.position );
		
		m_PathCalculated = false;
		
		m_Entity.m_AnimationController.Play( OverworldCharacterAnimationController.DefaultAnimation.Walk, OverworldCharacterAnimationController.AnimationType.None );
	}
	
	public override void Update (GameEntity entity)
	{
		base.Update (entity);
		
		// The pathPending check keeps an unfinished path, whose remainingDistance is not yet
		// valid, from counting as arrival.
		if( !m_Entity.m_NavmeshAgent.pathPending && m_Entity.m_NavmeshAgent.remainingDistance <= m_Entity.m_NavmeshAgent.stoppingDistance )
		{
			m_Entity.StopWalking();
		}
		
		// Records the total only once, on the first frame the path is ready, so that later
		// remaining distances can be divided by it.
		if( !m_Entity.m_NavmeshAgent.pathPending && !m_PathCalculated )
		{
			m_PathCalculated = true;
			m_TotalPathLenght = m_Entity.m_NavmeshAgent.remainingDistance;
		}
	}
	
	/// <summary>
	/// Example: with a total of 10 and 2.5 remaining the result is 0.25. It returns 1 before the
	/// path is known and 0 for a zero-length path, which avoids dividing by zero.
	/// </summary>
	public float RemainingPathCompletion()
	{
		if( !m_PathCalculated )
			return 1.0f;
		if( m_TotalPathLenght <= 0f )
			return 0.0f;
		return m_Entity.m_NavmeshAgent.remainingDistance/m_TotalPathLenght;
	}
	
	public override void Exit (GameEntity entity)
	{
		base.Exit (entity);	
	}
	
}
