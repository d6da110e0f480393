using Messaging.EventSystem;

namespace Messaging
{
	/// <summary>
	/// Sends the game's analytics events on the ANALYTICS channel, where AnalyticsModule.Analytics hands them to Google Analytics,
	/// as long as the player's policy setting allows it.
	/// </summary>
	public class AnalyticsHelper
	{
		private static AnalyticsHelper m_Instance;

		public static AnalyticsHelper Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new AnalyticsHelper();
				}
				return m_Instance;
			}
		}

		public void HitEvent(string eventType, string parameter = "", long eventValue = 0)
		{
			if (AnalyticsModule.Analytics.Instance.IsAnalyticsEnable)
			{
				MessagingManager.Instance.DispatchEvent(DefaultChannels.ANALYTICS, AnalyticsTypeEvent.HIT, new AnalyticsHitEvent(eventType, parameter, eventValue));
			}
		}

		public void ScreenEvent(string eventType, string parameter = "")
		{
			if (AnalyticsModule.Analytics.Instance.IsAnalyticsEnable)
			{
				MessagingManager.Instance.DispatchEvent(DefaultChannels.ANALYTICS, AnalyticsTypeEvent.SCREEN, new AnalyticsScreenEvent(eventType, parameter));
			}
		}
	}
}
