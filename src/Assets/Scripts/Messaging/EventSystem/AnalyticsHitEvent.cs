/*
 * Analytics event that adds a numeric value to the type and parameter stored by
 * AnalyticsTypeEvent.
 */
using UnityEngine;

namespace Messaging.EventSystem
{
	public class AnalyticsHitEvent : AnalyticsTypeEvent
	{
		public long eventValue;
		
		public AnalyticsHitEvent( string eventType, string parameter, long eventValue ) : base( eventType, parameter )
		{
			this.eventValue = eventValue;
		}
	}		
}
