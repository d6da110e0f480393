/*
 * Plays the idle animation, stops the monster and, when the descriptor asks for it, turns the
 * monster toward the player. How long the state lasts is left to the base class completion checks.
 */
using UnityEngine;

public class MonsterAIStateIdle : MonsterAIStateGeneric {

	public MonsterAIStateIdle ()
	{
	}

	public override void Enter (GenericStateMachine.GameEntity entity)
	{
		base.Enter (entity);

		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.MONSTER_ANIMATION_EVENTS,Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT,new Messaging.EventSystem.MonsterAnimationEvent(m_StateDescriptor, m_MonsterController));

		m_MonsterController.StopMonsterMovement();

		if (m_StateDescriptor.facePlayer)
		{
			m_MonsterController.FacePlayer();
		}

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
