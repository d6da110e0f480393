/*
 * Character state for a paired jump across a traverse collider. The character first walks to the
 * animation's start point and then waits for the other character. Neither jumps until both are in
 * this state and the other is already waiting, so whichever character arrives second starts the
 * jump for both. During the jump, the character and the animation's accessories are placed under
 * an offset object at the global animation root. When TRAVERSE_ANIMATION_END arrives on the
 * TRAVERSE channel, they are restored and the warp is deferred to LateUpdate, which sets a new
 * target and switches to the moving state.
 */
using UnityEngine;
using System.Collections.Generic;
using GenericStateMachine;
using Messaging;
using Messaging.EventSystem;

public class OverworldCharacterStateTraversing:State
{	
	#region Enums
	
	/// <summary>
	/// None is only the value held before Enter runs. Update polls MovingToStartPosition and
	/// nothing else.
	/// </summary>
	public enum TraverseState
	{
		MovingToStartPosition,
		WaitingBrother,
		Jumping,
		None
	}
	
	#endregion
	
	private OverworldCharacterController m_Entity;
	public TraverseState m_TraverseState = TraverseState.None;
	/// <summary>
	/// Set by the animation-end handler and consumed once in LateUpdate.
	/// </summary>
	private bool m_DoWarp;
	
	/// <summary>
	/// Remembers each accessory's original parent so that RemoveTraverseOffset can put it back.
	/// </summary>
	private Dictionary<Animation,Transform> m_AcessoriesParentBackup = new Dictionary<Animation, Transform>();
	
	private GameObject parentOffset;
	
	public OverworldCharacterStateTraversing(){}
	
	public override void Enter (GameEntity entity)
	{
		base.Enter (entity);
		m_Entity = (OverworldCharacterController)entity;
		MessagingManager.Instance.RegisterEvent( DefaultChannels.TRAVERSE, OverworldNavigationEvent.TRAVERSE_ANIMATION_END, TraverseAnimationEnded );
		SetTraverseState( TraverseState.MovingToStartPosition );		
	}
	
	public override void Exit (GameEntity entity)
	{
		base.Exit (entity);	
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.TRAVERSE, OverworldNavigationEvent.TRAVERSE_ANIMATION_END, TraverseAnimationEnded );
	}
	
	private void TryToJump()
	{
		// The partner is the secondary character when this one is main, and the main character
		// otherwise.
		OverworldCharacterController otherCharacter = m_Entity.m_MainCharacter ? m_Entity.m_CharacterManager.GetSecondaryCharacter() : m_Entity.m_CharacterManager.GetMainCharacter();
		
		// Compares exact runtime types, so a derived state on the partner would not count.
		if( otherCharacter.GetCurrentState().GetType().Equals( this.GetType() ) )
		{
			OverworldCharacterStateTraversing otherState = (OverworldCharacterStateTraversing)otherCharacter.GetCurrentState();
			// Example: if A arrives first, it waits while B is still moving, so nothing happens.
			// When B arrives, B's check finds A waiting and switches both to Jumping.
			if( otherState.m_TraverseState.Equals( TraverseState.WaitingBrother ) )
			{
				SetTraverseState( TraverseState.Jumping );
				otherState.SetTraverseState( TraverseState.Jumping );
			}
		}
	}
	
	public void AddTraverseOffset ()
	{		
		parentOffset = new GameObject( m_Entity.gameObject.name + "_OffsetTransform" );
		parentOffset.transform.parent = m_Entity.transform.parent;
		parentOffset.transform.rotation = Quaternion.identity;
		parentOffset.transform.position = m_Entity.m_CharacterManager.GetRootGlobalAnimPosition();
		
		m_Entity.transform.parent = parentOffset.transform;
		m_Entity.transform.localPosition = Vector3.zero;
		m_Entity.transform.localRotation = Quaternion.identity;
		
		// The accessories of the traverse animation for this collider are moved under the same
		// offset, so they animate in the same space as the character.
		Animation[] accessories = m_Entity.m_AnimationController.GetTraverseAnimation( m_Entity.m_TraverseCollider ).accessories;
		foreach( Animation acc in accessories )
		{
			// Add throws if this instance has already recorded the same accessory.
			m_AcessoriesParentBackup.Add( acc, acc.transform.parent );
			
			acc.transform.parent = parentOffset.transform;
			acc.transform.localPosition = Vector3.zero;
			acc.transform.localRotation = Quaternion.identity;
		}
	}
	
	public void RemoveTraverseOffset()
	{
		Vector3 localPos = m_Entity.transform.localPosition;
		m_Entity.transform.parent = parentOffset.transform.parent;
		m_Entity.transform.position = m_Entity.transform.position - localPos;
		
		Animation[] accessories = m_Entity.m_AnimationController.GetTraverseAnimation( m_Entity.m_TraverseCollider ).accessories;
		
		foreach( Animation acc in accessories )
		{
			// Only accessories recorded in AddTraverseOffset are given their parent back.
			if( m_AcessoriesParentBackup.ContainsKey( acc ) )
			{
				acc.transform.parent = m_AcessoriesParentBackup[ acc ];
			}
		}
		
		// Unity's Destroy takes effect at the end of the frame.
		GameObject.Destroy( parentOffset );
	}
	
	public void SetTraverseState( TraverseState traverseState )
	{
		switch( traverseState )
		{
		case TraverseState.MovingToStartPosition:
		{
			// Syncs the agent to the current transform before pathing to the animation's start
			// position.
			m_Entity.m_NavmeshAgent.Warp( m_Entity.transform.position );
			m_Entity.m_NavmeshAgent.SetDestination( m_Entity.m_AnimationController.GetTraverseAnimation( m_Entity.m_TraverseCollider ).animStartPosition );
		}break;
		case TraverseState.WaitingBrother:
		{
			m_Entity.m_NavmeshAgent.Stop( true );
			m_Entity.m_AnimationController.Play( OverworldCharacterAnimationController.DefaultAnimation.Idle, OverworldCharacterAnimationController.AnimationType.None );
			m_TraverseState = TraverseState.WaitingBrother;
		}break;
		case TraverseState.Jumping:
		{
			AddTraverseOffset();
			// The offset object is passed to the animation controller, which plays the traverse
			// animation for this collider.
			m_Entity.m_AnimationController.PlayTraverseAnimation( m_Entity.m_TraverseCollider, parentOffset );
		}break;
		}
		
		// Stored after the side effects run. TryToJump also calls this on the partner's state
		// directly.
		m_TraverseState = traverseState;
	}
	
	public override void Update (GameEntity entity)
	{
		base.Update (entity);
		
		switch( m_TraverseState )
		{
		case TraverseState.MovingToStartPosition:
		{
			if( !m_Entity.m_NavmeshAgent.pathPending && m_Entity.m_NavmeshAgent.remainingDistance <= m_Entity.m_NavmeshAgent.stoppingDistance )
			{
				SetTraverseState( TraverseState.WaitingBrother );
				// The waiting state is set before the check, so a partner arriving later can see
				// this character waiting.
				TryToJump();
			}
		}break;
		}
	}
	
	public void TraverseAnimationEnded( SimpleEvent evt )
	{
		// Removes the subscription right away, so a repeated event cannot restore the offset a
		// second time. Each character's state handles the event on its own.
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.TRAVERSE, OverworldNavigationEvent.TRAVERSE_ANIMATION_END, TraverseAnimationEnded );
		
		RemoveTraverseOffset();
		m_DoWarp = true;
	}
	
	public override void LateUpdate (GameEntity entity)
	{
		// The warp runs in LateUpdate, once, after the frame's Update calls.
		if( m_DoWarp )
		{
			m_DoWarp = false;
			DoWarp();
		}
	}
	
	private void DoWarp()
	{
		// The main character heads for the destination token's main respawn point, and the
		// secondary follows the main character's transform.
		if( m_Entity.m_MainCharacter )
		{
			m_Entity.m_Target = m_Entity.m_DestinationToken.m_MainRespawnPoint.transform;
		}
		else
		{
			m_Entity.m_Target = m_Entity.m_CharacterManager.GetMainCharacter().transform;
		}
		
		// The transform, the navigation and the animation root bone are all placed at the point
		// where the last traverse ended, so they start the walk in agreement.
		m_Entity.transform.position = m_Entity.m_AnimationController.GetLastEndTraversePosition();
		m_Entity.m_NavmeshAgent.ResetPath();
		m_Entity.WarpToTarget( m_Entity.m_AnimationController.GetLastEndTraversePosition() );
		m_Entity.m_AnimationController.m_RootBone.transform.position = m_Entity.m_AnimationController.GetLastEndTraversePosition();
		m_Entity.m_NavmeshAgent.SetDestination( m_Entity.m_Target.position );
		m_Entity.m_NavmeshAgent.Resume();
		// The moving state re-issues the destination in its Enter and continues the walk from
		// there.
		m_Entity.SetState( new OverworldCharacterStateMoving() );
	}
	
}
