/*
 * Payload-free event in the global namespace that holds hashed IDs for the start and end of
 * scripted game sequences, the intro animation and their completions.
 */
using CameraGame;
using Messaging;
using Messaging.EventSystem;

public class ScriptedSequenceEvent : SimpleEvent 
{
	public static readonly int GAME_START_SEQUENCE = MessagingManager.Hash( "gameStartSequence" );
	public static readonly int GAME_END_SEQUENCE = MessagingManager.Hash( "gameEndSequence" );
	public static readonly int INTRO_ANIMATION_COMPLETE = MessagingManager.Hash( "introAnimationComplete" );
	public static readonly int GAME_START_SEQUENCE_COMPLETE = MessagingManager.Hash("gameStartSequenceComplete");
	public static readonly int GAME_END_SEQUENCE_COMPLETE = MessagingManager.Hash("gameEndSequenceComplete");
	/// <summary>
	/// Stores nothing, so the event's meaning lies entirely in the ID it is sent with.
	/// </summary>
	public ScriptedSequenceEvent(  )
	{

	}
}
