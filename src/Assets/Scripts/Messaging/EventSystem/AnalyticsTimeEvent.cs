/*
 * Analytics event that adds a timing interval to the type and parameter stored by
 * AnalyticsTypeEvent.
 */
using UnityEngine;

namespace Messaging.EventSystem
{
	public class AnalyticsTimeEvent : AnalyticsTypeEvent
	{
		public long timingInterval;
		
		public AnalyticsTimeEvent( string eventType, string parameter, long timingInterval ) : base( eventType, parameter )
		{
			this.timingInterval = timingInterval;
		}
	}		
}
