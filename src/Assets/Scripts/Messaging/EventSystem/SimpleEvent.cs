/*
 * Base for event types across this code; it adds state-lifecycle IDs and an optional data object
 * to SimpleBroadcast.
 */
using UnityEngine;
using Messaging;

namespace Messaging.EventSystem 
{
	public class SimpleEvent : SimpleBroadcast 
	{
		public static readonly int ENTER_STATE = MessagingManager.Hash( "enterstate" );
		public static readonly int LATE_ENTER_STATE = MessagingManager.Hash( "lateenterstate" );
		public static readonly int EXIT_STATE = MessagingManager.Hash( "exitstate" );
		public static readonly int SUSPEND_STATE = MessagingManager.Hash( "suspendstate" );

		public SimpleEvent() {}
		/// <summary>
		/// Stores the argument in the inherited data field; the parameterless constructor leaves
		/// that field at its default.
		/// </summary>
		public SimpleEvent( object data)
		{
			this.data = data;
		}
	}
}
