/*
 * Overworld navigation event in the global namespace that carries either a TokenController or a
 * won-game flag. The token constructor leaves m_WonGame false, and the bool constructor leaves
 * m_TokenController null. Its IDs cover traversal and celebration animations, the move-token
 * button, initial and scripted character states, and warps.
 */
using Messaging;
using Messaging.EventSystem;

public class OverworldNavigationEvent : SimpleEvent 
{
	public TokenController m_TokenController;
	public bool m_WonGame;

	//traversal animation
	public static readonly int TRAVERSE_ANIMATION_START = MessagingManager.Hash( "traverseAnimationStart" );
	public static readonly int TRAVERSE_ANIMATION_END = MessagingManager.Hash( "traverseAnimationEnd" );
 
	//celebration animation
	public static readonly int CELEBRATION_ANIMATION_START = MessagingManager.Hash( "celebrationAnimationStart" );
	public static readonly int CELEBRATION_ANIMATION_END = MessagingManager.Hash( "celebrationAnimationEnd" );

	public static readonly int MOVE_TOKEN_BUTTON_PRESSED = MessagingManager.Hash( "movetokenbuttonpressed" );
	public static readonly int SET_INITIAL_CHAR_POSITIONS = MessagingManager.Hash("setinitialcharpositions");
	public static readonly int SET_SCRIPTED_CHAR_STATE = MessagingManager.Hash( "setScriptedCharState" );
	public static readonly int WARP_CHARACTERS = MessagingManager.Hash( "warpcharacters" );
	
	public OverworldNavigationEvent( TokenController tokenController )
	{
		m_TokenController = tokenController;
	}

	/// <summary>
	/// A bool argument picks this overload, and m_TokenController stays null.
	/// </summary>
	public OverworldNavigationEvent( bool won)
	{
		m_WonGame = won;
	}
}
