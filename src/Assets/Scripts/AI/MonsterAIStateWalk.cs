/*
 * Walks the monster to the waypoint named by the descriptor's destination. If the stream calls
 * SetupInterpolate after SetupState, LateUpdate bends the path toward the following waypoint as
 * the monster advances. Halfway there it hands that waypoint to the controller and ends the state,
 * so the turn is smooth.
 */
using UnityEngine;

public class MonsterAIStateWalk : MonsterAIStateGeneric {

	bool m_Interpolate;
	
	Vector3 m_Start;
	Vector3 m_ActualTarget;
	Vector3 m_Target;
	Vector3 m_NextTarget;

	Vector3 m_Position;

	float m_Completeness;
	float m_TotalDistance;
	float m_PartialDistance;

	float m_LastCompleteness = 0.0f;
	
	
	public MonsterAIStateWalk ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);

		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		int index = (int)m_StateDescriptor.stateDestination;
			
		// The destination enum value is used as an index into the controller's waypoints, so a
		// value past the end of the list ends the state with an error.
		if ( index >= m_AIController.GetAIWaypoints().Count)
		{
			Debug.LogError("Exiting state '" + this.m_StateDescriptor.name +  "' of monster '" + this.m_AIController.gameObject.name + "' AI '" + this.m_AIController.m_MonsterAi.name + "' because there is no Waypoint assigned for destination '" + m_StateDescriptor.stateDestination.ToString() +"'");
			this.EndState();
		}
	
		else
		{
			m_Target = m_AIController.GetAIWaypoint(m_StateDescriptor.stateDestination).position;
			m_MonsterController.SetTarget( m_Target);
			m_MonsterController.SetNavmeshSpeed( m_StateDescriptor.navMeshSpeed );
		}
	}

	public override void SetupState(AIStateDescriptor descriptor)
	{
		// Clears interpolation, so it only applies when SetupInterpolate is called after this.
		base.SetupState(descriptor);

		m_Interpolate = false;
	}

	public void SetupInterpolate(Vector3 nextTarget)
	{
		m_Interpolate = true;
		m_Target = m_AIController.GetAIWaypoint(m_StateDescriptor.stateDestination).position;
		// The start point is taken here, before Enter, and serves as the base of the distance
		// ratio.
		m_Start = m_MonsterController.mMonsterNavmeshAgent.transform.position;
		m_ActualTarget = m_Target;
		m_MonsterController.SetTargetGizmoPosition( m_ActualTarget );
		m_NextTarget = nextTarget;
	}
	
	public override void LateUpdate(GenericStateMachine.GameEntity entity)
	{
		base.LateUpdate(entity);

		if(m_Interpolate)
		{
			m_Position = m_MonsterController.mMonsterNavmeshAgent.transform.position;
			
			
			m_PartialDistance = Vector3.Distance(m_Position , m_ActualTarget);
			m_TotalDistance  = Vector3.Distance(m_Start , m_ActualTarget);


			// Share of the distance covered. Example: start (0,0,0), target (10,0,0), next
			// (10,0,10). At (4,0,0), partial is 6 and total is 10, giving 0.4, so the target moves
			// to Lerp at 0.8, which is (10,0,8). Later frames measure against that point.
			m_Completeness = ( m_TotalDistance - m_PartialDistance ) / m_TotalDistance;
			
			if( m_Completeness > 0.5f)
			{
				m_MonsterController.SetTarget(m_NextTarget);
				
				EndState();
			}


			else  if( m_Completeness > m_LastCompleteness )
			{
				m_ActualTarget = Vector3.Lerp(m_Target, m_NextTarget, m_Completeness * 2);
				
				m_MonsterController.SetTarget( m_ActualTarget);
			}
	
			m_LastCompleteness = m_Completeness;
		}
	}
}
