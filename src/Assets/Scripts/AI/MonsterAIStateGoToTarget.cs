/*
 * Base class for states that steer the monster to a point. Enter plays the animation and applies
 * the state's navmesh speed, and subclasses call SetTarget to move the monster.
 */
using UnityEngine;

public class MonsterAIStateGoToTarget : MonsterAIStateGeneric {

	/// <summary>
	/// Last target sent through SetTarget; each LateUpdate draws it as three short axis lines for
	/// debugging.
	/// </summary>
	protected Vector3			mTarget;

	public MonsterAIStateGoToTarget ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		m_MonsterController.SetNavmeshSpeed( m_StateDescriptor.navMeshSpeed );
	}

	protected void SetTarget( Vector3 target )
	{
		mTarget = target;
		m_MonsterController.SetTarget(mTarget);
	}

	public override void Update (GenericStateMachine.GameEntity entity)
	{
		base.Update(entity);
	}

	public override void LateUpdate (GenericStateMachine.GameEntity entity)
	{
		base.LateUpdate(entity);
		
		Debug.DrawLine(mTarget, mTarget+Vector3.forward);
		Debug.DrawLine(mTarget, mTarget+Vector3.up);
		Debug.DrawLine(mTarget, mTarget+Vector3.right);
	}
}
