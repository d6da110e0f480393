/*
 * Base analytics event that holds an event type and an optional parameter under screen, hit and
 * time IDs; GetEventName joins the two.
 */
using UnityEngine;

namespace Messaging.EventSystem
{	
	public class AnalyticsTypeEvent : SimpleEvent
	{
		public static readonly string SEPARATOR = "-";
		
		public static readonly int SCREEN = MessagingManager.Hash( "analyticsscreen" );
		public static readonly int HIT = MessagingManager.Hash( "analyticshit" );
		public static readonly int TIME = MessagingManager.Hash( "analyticstime" );
		
		public string mEventType;

		public string mParameter;
		
		public AnalyticsTypeEvent( string eventType, string parameter )
		{
			mEventType = eventType;
			mParameter = parameter;
		}
		
		/// <summary>
		/// With type "screen" and parameter "menu" this returns "screen-menu". A null or empty
		/// parameter returns the type alone.
		/// </summary>
		public string GetEventName( )
		{
			if ( !string.IsNullOrEmpty( mParameter ) )
			{
				return mEventType + SEPARATOR + mParameter;
			}
			
			return mEventType;
		}
	}
}
