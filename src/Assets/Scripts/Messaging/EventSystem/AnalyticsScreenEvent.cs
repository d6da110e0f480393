/*
 * Passes its event type and parameter straight to AnalyticsTypeEvent and adds nothing of its own.
 */
using UnityEngine;

namespace Messaging.EventSystem
{
	public class AnalyticsScreenEvent : AnalyticsTypeEvent
	{
		public AnalyticsScreenEvent( string eventType, string parameter ) : base( eventType, parameter )
		{
		}
	}
}
