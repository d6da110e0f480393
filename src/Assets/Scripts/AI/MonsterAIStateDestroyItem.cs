/*
 * Plays the state's animation and tells the controller's latest trigger object that the monster
 * interacted with it, or ends at once when there is no such object. Exit always announces a
 * DESTROY_INTERACTIVE_ITEM camera-mode trigger with no object, even after that early end.
 */
using UnityEngine;

public class MonsterAIStateDestroyItem : MonsterAIStateGeneric {

	public MonsterAIStateDestroyItem ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);
		
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));
		if(m_AIController.mLatestTriggerObject != null)
		{
			m_AIController.mLatestTriggerObject.MonsterInteracted();
		}
		
		else
		{
			EndState();
		}
	}

	public override void Exit (GenericStateMachine.GameEntity entity)
	{
		base.Exit (entity);
		
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.CAMERA_MODE_TRIGGERS,Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT,new Messaging.EventSystem.CameraModeNormalTriggerEvent(TriggerObject.TriggerType.DESTROY_INTERACTIVE_ITEM, null));
	}
}
