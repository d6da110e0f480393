/*
 * Payload-free event that holds only the hashed ID for hiding the normal game mode.
 */
using Messaging;

namespace Messaging.EventSystem
{
	public class GameModeNormalEvent : SimpleEvent 
	{
		public static readonly int HIDE = MessagingManager.Hash( "gamemodenormalhide" );
		
		public GameModeNormalEvent(){ }
	}
}
