/*
 * A queued message rather than a SimpleEvent, carrying a Vector3 snowman position under a single
 * hashed ID.
 */
using UnityEngine;
using Messaging;
using Messaging.QueuedMessage;


namespace Messaging.EventSystem 
{
	public class SnowmanGameEvent : SimpleMessage 
	{
		public static readonly int SNOWMAN_POSITION = MessagingManager.Hash( "snowmanPosition" );

		public Vector3 m_SnowmanPosition;
		
		public SnowmanGameEvent(Vector3 position)
		{
			m_SnowmanPosition = position;
		}
	}
}
