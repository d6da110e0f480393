/*
 * Broadcast for the monster-respond minigame UI, declared in the global namespace. Every instance
 * carries a MonsterRespondMinigameController.State, because the only constructor requires one.
 */
using Messaging;
using Monster;

/// <summary>
/// Monster respond minigame related events.
/// </summary>
public class UIMonsterRespondMiniGameEvent : SimpleBroadcast 
{
	/// <summary>
	/// These six IDs are declared together; whichever one is sent, the instance still holds the
	/// State given at construction.
	/// </summary>
	public static readonly int OPEN = MessagingManager.Hash( "openmonsterrespond" );
	public static readonly int CLOSE = MessagingManager.Hash( "closemonsterrespond" );
	public static readonly int ON_STATE_CHANGE = MessagingManager.Hash( "onmonsterrespondstatechange" );
	public static readonly int ON_FINISH = MessagingManager.Hash( "onmonsterrespondfinish" );
	public static readonly int ON_FAIL = MessagingManager.Hash( "onmonsterrespondfail" );
	public static readonly int ON_RESTART = MessagingManager.Hash( "onmonsterrespondrestart" );

	public MonsterRespondMinigameController.State m_State;

	public UIMonsterRespondMiniGameEvent(MonsterRespondMinigameController.State state)
	{
		m_State = state;
	}
}
