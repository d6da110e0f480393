/*
 * Character state that plays the success or failure animation chosen at construction and waits for
 * CELEBRATION_ANIMATION_END before switching the character to idle. The event is subscribed in
 * Enter and unsubscribed in Exit, so the handler is only live while this state is active.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;
using GenericStateMachine;

public class OverworldCharacterStateGameResultReaction:State
{	
	private OverworldCharacterController m_Entity;
	private bool m_WonGame;
	public OverworldCharacterStateGameResultReaction( bool won )
	{
		m_WonGame = won;
	}
	
	public override void Enter (GameEntity entity)
	{
		base.Enter (entity);
		m_Entity = (OverworldCharacterController)entity;
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.CELEBRATION_ANIMATION_END, EndGameResultReaction );
		if( m_WonGame )
		{
			m_Entity.m_AnimationController.Play( OverworldCharacterAnimationController.DefaultAnimation.LevelSuccess, OverworldCharacterAnimationController.AnimationType.None );
		}
		else
		{
			m_Entity.m_AnimationController.Play( OverworldCharacterAnimationController.DefaultAnimation.LevelFail, OverworldCharacterAnimationController.AnimationType.None );
		}
	}
	
	/// <summary>
	/// Depends on m_Entity, which is set only in Enter.
	/// </summary>
	private void EndGameResultReaction( SimpleEvent evt )
	{
		m_Entity.SetState( new OverworldCharacterStateIdle() );	
	}
	
	public override void Exit (GameEntity entity)
	{
		base.Exit (entity);
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.CELEBRATION_ANIMATION_END, EndGameResultReaction );
	}
	
}
