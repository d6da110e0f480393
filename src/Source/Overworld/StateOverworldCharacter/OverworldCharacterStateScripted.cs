/*
 * State for the scripted intro. Enter freezes the animation controller and the navmesh agent, then
 * places the character at the origin of a new offset object positioned at the manager's global
 * animation root, so the scripted animation plays relative to that point. When
 * INTRO_ANIMATION_COMPLETE arrives, the character is returned to its original parent, the offset
 * object is destroyed, Idle plays immediately and a SPINDLE character is hidden. The handler
 * removes its own subscription; Exit does not.
 */
using UnityEngine;
using GenericStateMachine;
using Messaging;
using Messaging.EventSystem;

public class OverworldCharacterStateScripted:State
{	
	private OverworldCharacterController m_Entity;
	public GameObject m_ParentOffset;
	
	public OverworldCharacterStateScripted(){}
	
	public override void Enter (GameEntity entity)
	{
		base.Enter (entity);
		m_Entity = (OverworldCharacterController)entity;
		
		m_Entity.m_AnimationController.StopUpdate();
		
		// The agent is stopped only when one is assigned.
		if( m_Entity.m_NavmeshAgent != null )
		{
			m_Entity.m_NavmeshAgent.Stop( true );
		}
		
		AddTraverseOffset();
		
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.INTRO_ANIMATION_COMPLETE, IntroAnimationCompleted );
	}
	
	public void AddTraverseOffset ()
	{		
		// The offset object is given the character's parent, so the original parent can be read
		// back from it when the offset is removed.
		m_ParentOffset = new GameObject( m_Entity.gameObject.name + "_OffsetTransform" );
		m_ParentOffset.transform.parent = m_Entity.transform.parent;
		m_ParentOffset.transform.rotation = Quaternion.identity;
		m_ParentOffset.transform.position = m_Entity.m_CharacterManager.GetRootGlobalAnimPosition();
		
		m_Entity.transform.parent = m_ParentOffset.transform;
		m_Entity.transform.localPosition = Vector3.zero;
		m_Entity.transform.localRotation = Quaternion.identity;
	}
	
	public void RemoveTraverseOffset()
	{
		if( m_Entity != null && m_Entity.transform != null )
		{
			// Captured before reparenting, because the local position is relative to the offset
			// object. In Unity, assigning a parent keeps the world position.
			Vector3 localPos = m_Entity.transform.localPosition;
			m_Entity.transform.parent = m_ParentOffset.transform.parent;
			m_Entity.transform.position = m_Entity.transform.position - localPos;			
			
			
			GameObject.Destroy( m_ParentOffset );
			
			m_Entity.m_AnimationController.Play( OverworldCharacterAnimationController.DefaultAnimation.Idle, OverworldCharacterAnimationController.AnimationType.Imediate );
			
			// Only SPINDLE is hidden after the intro. SetScriptedCharacterState is what made it
			// visible.
			if( m_Entity.m_CharacterType.Equals( OverworldCharacterManager.CharacterType.SPINDLE ) )
			{
				m_Entity.gameObject.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Unsubscribing here means that a repeated intro-complete event does not reach this instance.
	/// </summary>
	public void IntroAnimationCompleted( SimpleEvent evt )
	{
		RemoveTraverseOffset();
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.INTRO_ANIMATION_COMPLETE, IntroAnimationCompleted );
	}
	
	public override void Exit (GameEntity entity)
	{
		base.Exit (entity);	
	}
}
