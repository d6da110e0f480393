/*
 * On entry, reads the next queued message from the snowman game channel and sends the monster
 * toward its snowman position at the state's speed. When that channel has no queued message, the
 * state ends at once.
 */
using UnityEngine;

using Messaging;
using Messaging.EventSystem;

public class MonsterAIStateTeleportToSnowman : MonsterAIStateGoToTarget {

	public MonsterAIStateTeleportToSnowman ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);

		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		if ( MessagingManager.Instance.HasQueueItems(DefaultChannels.SNOWMAN_GAME) )
		{
			// The cast assumes every message on this channel is a SnowmanGameEvent.
			SnowmanGameEvent snowmanEvent = (SnowmanGameEvent)MessagingManager.Instance.DequeueMessage(DefaultChannels.SNOWMAN_GAME);

			m_MonsterController.SetTarget( snowmanEvent.m_SnowmanPosition );
			m_MonsterController.SetNavmeshSpeed( m_StateDescriptor.navMeshSpeed );
		}

		else
		{
			EndState ();
		}

	}
}
