/*
 * Plays the throw animation, halts the monster, turns it toward the player, and spawns one copy of
 * the AI's throw item at the monster's position on each entry. The state ends through the base
 * class checks or the animation-ended notice.
 */
using UnityEngine;

public class MonsterAIStateThrowItem : MonsterAIStateGeneric {

	public MonsterAIStateThrowItem ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);

		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		m_MonsterController.StopMonsterMovement();
		m_MonsterController.FacePlayer();

		GameObject itemSpawned = Object.Instantiate( m_AIController.m_MonsterAi.m_ThrowItem );
		itemSpawned.transform.position = m_MonsterController.transform.position;
	}

	public override void Update (GenericStateMachine.GameEntity entity)
	{
		base.Update(entity);
	}

	public override void Exit (GenericStateMachine.GameEntity entity)
	{
		base.Exit (entity);
	}
}
