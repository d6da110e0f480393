/*
 * Turns outside calls and trigger contacts into state changes on the GameEntity state machine,
 * with states for moving, idle, traversing and result reactions. Each method sets the target,
 * destination token or traverse collider fields before calling SetState. Only the main character
 * handles token and off-mesh link triggers, and it then pushes the same action to the secondary
 * character it gets from the manager, so both move together.
 */
using UnityEngine;
using Messaging;
using GenericStateMachine;
using Messaging.EventSystem;

public class OverworldCharacterController : GameEntity
{
	public OverworldCharacterManager.CharacterType	m_CharacterType					= OverworldCharacterManager.CharacterType.BOY;
	public OverworldCharacterManager				m_CharacterManager				= null;
	public NavMeshAgent								m_NavmeshAgent                  = null;
	public OverworldCharacterAnimationController	m_AnimationController           = null;
	public bool	                                    m_MainCharacter                 = true;
	public bool                                     m_IsNPC                         = false;
	[HideInInspector]
	public Transform                                m_Target                        = null;
	[HideInInspector]
	public TokenController                          m_DestinationToken              = null;
	[HideInInspector]
	public Collider                                 m_TraverseCollider              = null;
	[HideInInspector]
	public Transform                                m_LastOffmeshLink               = null;

	public override void Awake()
	{
		base.Awake();
    	
		if( m_NavmeshAgent )
		{
			// With automatic traversal off, the agent does not cross links on its own; traversal
			// starts through OnTriggerStay and StartTraversing.
			m_NavmeshAgent.autoTraverseOffMeshLink = false;
		}
	}

	public void WarpToTarget( Vector3 target )
	{
		m_NavmeshAgent.Warp( target );
	}

	public void GoToTarget()
	{
		SetState( new OverworldCharacterStateMoving() );
	}

	public void StopWalking()
	{
		SetState( new OverworldCharacterStateIdle() );
	}

	public void StartTraversing( Collider collider )
	{
		// The collider's parent is stored as the link's identity; OnTriggerStay compares against
		// it, so one link starts only one traversal while the collider stays overlapped.
		m_LastOffmeshLink = collider.transform.parent;
		m_TraverseCollider = collider;
		SetState( new OverworldCharacterStateTraversing() );
	}

	public void FollowMainCharacter()
	{
		m_Target = m_CharacterManager.GetMainCharacter().transform;
		SetState( new OverworldCharacterStateIdle() );
	}

    public void Celebrate(bool won)
    {
        SetState(new OverworldCharacterStateGameResultReaction(won));
    }

	/// <summary>
	/// The main character heads for the token's main respawn point, and any other character follows
	/// the main character. Clearing m_LastOffmeshLink lets a link crossed earlier be traversed
	/// again.
	/// </summary>
	public void GoToNewToken( TokenController newToken )
	{
		m_DestinationToken = newToken;
		if (m_MainCharacter)
		{
			m_Target = m_DestinationToken.m_MainRespawnPoint.transform;
		}
		else
		{
			m_Target = m_CharacterManager.GetMainCharacter().transform;
		}

		SetState( new OverworldCharacterStateMoving() );
		m_LastOffmeshLink = null;
	}


	public void MoveCharacterToRespawnPosition( TokenController token )
	{
		// During the game-result reaction, respawn moves are ignored so the reaction is not cut
		// short.
		if (GetCurrentState().GetType().Equals( typeof( OverworldCharacterStateGameResultReaction ) ))
		{
			return;
		}


		m_Target = m_MainCharacter ? token.m_MainRespawnPoint.transform : token.m_SecondaryRespawnPoint.transform;
		SetState( new OverworldCharacterStateIdle() );
	}

	void OnTriggerEnter( Collider collider )
	{
		//check token collider
		if (collider.tag == Tags.Token && m_MainCharacter)
		{
			TokenController token = collider.GetComponent<TokenController>();
			if (GetCurrentState().GetType().Equals( typeof( OverworldCharacterStateMoving ) ))
			{
				MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, CharacterMovementEvent.CHARACTER_MOVEMENT_ENDED, new SimpleEvent() );
				MoveCharacterToRespawnPosition( token );
				m_CharacterManager.GetSecondaryCharacter().MoveCharacterToRespawnPosition( token );
			}
		}		
	}

	void OnTriggerStay( Collider collider )
	{
		if (m_MainCharacter && collider.tag == Tags.NavMeshLink)
		{
			// Needs the agent to be on a link whose parent differs from the last one traversed;
			// the secondary character then traverses the same collider.
			if (m_NavmeshAgent.isOnOffMeshLink && m_LastOffmeshLink != collider.transform.parent)
			{
				StartTraversing( collider );
				OverworldCharacterController secChar = m_CharacterManager.GetSecondaryCharacter();
				secChar.StartTraversing(collider);

			}
		}
	}
}
