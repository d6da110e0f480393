/*
 * Chases the entity's target item. Each Update in which the monster is within the radius of the
 * item's sphere collider, it dispatches that item's interactive trigger event. Enter needs a
 * target item that has a SphereCollider and ends the state otherwise. While chasing, any film the
 * player collects or releases ends the state, through handlers registered in Enter and
 * unregistered in Exit.
 */
using UnityEngine;

using Messaging.EventSystem;

public class MonsterAIStateChaseItem : MonsterAIStateGoToTarget {

	/// <summary>
	/// Sphere collider of the target item; its radius decides how close counts as reaching the
	/// item.
	/// </summary>
	private SphereCollider m_InteractiveItemColider;

	public MonsterAIStateChaseItem ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		m_MonsterController.SetNavmeshSpeed( m_StateDescriptor.navMeshSpeed );

		// Both early exits return before the message handlers are registered.
		if (m_MyEntity.m_TargetInteractableItem == null)
		{
			EndState();
			return;
		}

		m_InteractiveItemColider = m_MyEntity.m_TargetInteractableItem.collider as SphereCollider;
		
		if(m_InteractiveItemColider == null)
		{
			EndState();
			return;
		}

		SetTarget( m_MyEntity.m_TargetInteractableItem.transform.position );

		// The handlers ignore the event contents, so any film pickup or release stops this chase,
		// not only one involving the target.
		Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.AI, Messaging.EventSystem.CameraModeNormalTriggerEvent.AI_PLAYER_COLLECTED_FILM, HandlePlayerPickedMyCollectibleItem);
		Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.AI, Messaging.EventSystem.CameraModeNormalTriggerEvent.AI_PLAYER_RELEASED_FILM, HandlePlayerReleasedACollectibleItem);
	}

	void HandlePlayerPickedMyCollectibleItem(SimpleEvent evt)
	{
		StopChasingInteractableObject();
	}

	void HandlePlayerReleasedACollectibleItem(SimpleEvent evt)
	{
		StopChasingInteractableObject();
	}

	void StopChasingInteractableObject()
	{
		if (m_MyEntity.m_TargetInteractableItem != null)
		{
			EndState();
		}
	}

	public override void Update (GenericStateMachine.GameEntity entity)
	{
		base.Update(entity);

		if (m_MyEntity.m_TargetInteractableItem != null && m_InteractiveItemColider != null)
		{
			float distance = (m_MonsterController.transform.position - m_MyEntity.m_TargetInteractableItem.transform.position).magnitude;

			// Compares the distance between the two transform positions with the radius value
			// stored on the collider. The event fires again on every frame the monster stays that
			// close.
			if( distance <= m_InteractiveItemColider.radius )
			{
				Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.CAMERA_MODE_TRIGGERS,Messaging.EventSystem.CameraModeInteractiveTriggerEvent.INTERACTIVE_OBJECT_EVENT,new Messaging.EventSystem.CameraModeInteractiveTriggerEvent(m_MyEntity.m_TargetInteractableItem.GetComponent<InteractiveObjects.InteractiveTriggerObject>()));
			}
		}
	}
	
	
	public override void LateUpdate (GenericStateMachine.GameEntity entity)
	{
		base.LateUpdate(entity);

		Debug.DrawLine(mTarget, mTarget+Vector3.forward);
		Debug.DrawLine(mTarget, mTarget+Vector3.up);
		Debug.DrawLine(mTarget, mTarget+Vector3.right);
	}

	public override void Exit (GenericStateMachine.GameEntity entity)
	{
		base.Exit (entity);
		
		// These must match the registrations in Enter so the handlers stop ending a state the
		// machine has already left.
		Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.AI, Messaging.EventSystem.CameraModeNormalTriggerEvent.AI_PLAYER_COLLECTED_FILM, HandlePlayerPickedMyCollectibleItem);
		Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.AI, Messaging.EventSystem.CameraModeNormalTriggerEvent.AI_PLAYER_RELEASED_FILM, HandlePlayerReleasedACollectibleItem);
	}

}
