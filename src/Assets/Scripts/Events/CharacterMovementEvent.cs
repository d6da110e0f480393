/*
 * Holds only two hashed IDs for movement start and end; it adds no behaviour to MonoBehaviour.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;

public class CharacterMovementEvent : MonoBehaviour 
{
	public static readonly int CHARACTER_MOVEMENT_STARTED = MessagingManager.Hash( "charactermovementstarted" );
	public static readonly int CHARACTER_MOVEMENT_ENDED = MessagingManager.Hash( "charactermovementended" );
}
