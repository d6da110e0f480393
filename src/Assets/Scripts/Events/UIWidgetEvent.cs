/*
 * Payload-free event that supplies only the hashed IDs for showing and hiding a status message.
 */
using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// SimpleEvent event;
	/// </summary>
	public class UIWidgetEvent : SimpleEvent 
	{
		public static readonly int SHOW_STATUS_MESSAGE = MessagingManager.Hash( "showstatusmessage" );
		public static readonly int HIDE_STATUS_MESSAGE = MessagingManager.Hash( "hidestatusmessage" );
		
		public UIWidgetEvent() {}
	}
}
