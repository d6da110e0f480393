/*
 * Payload-free event for opening and hiding the game menu; UIEvent hashes the same two strings.
 */
using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// Overworld related events.
	/// </summary>
	public class UIGameMenuEvent : SimpleEvent 
	{
		public static readonly int OPEN_GAME_MENU = MessagingManager.Hash( "opengamemenu" );
		public static readonly int HIDE_GAME_MENU = MessagingManager.Hash( "hidegamemenu" );


		public UIGameMenuEvent() {}
	}
}
