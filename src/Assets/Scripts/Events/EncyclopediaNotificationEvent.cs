/*
 * Encyclopedia notification event tagged with an EncyclopediaNotificationType. It carries either
 * one item name or a list of new items, depending on which constructor built it.
 */
using System.Collections.Generic;

namespace Messaging.EventSystem
{
	/// <summary>
	/// EncyclopediaNotificationEvent;
	/// </summary>
	public class EncyclopediaNotificationEvent : SimpleEvent
	{
		public static readonly int NEW_NOTIFICATION = MessagingManager.Hash( "newnotification" );
		public static readonly int SHOW_NOTIFICATION = MessagingManager.Hash( "shownotification" );

		public Encyclopedia.EncyclopediaNotificationType m_EncyclopediaNotification;
		public string m_EncyclopediaItemName;
		public List<string> m_NewItems;

		/// <summary>
		/// Sets a single item name and leaves m_NewItems null, so readers must pick the field by
		/// how the event was built.
		/// </summary>
		public EncyclopediaNotificationEvent( Encyclopedia.EncyclopediaNotificationType notification, string name )
		{
			m_EncyclopediaNotification = notification;
			m_EncyclopediaItemName = name;
		}

		public EncyclopediaNotificationEvent( Encyclopedia.EncyclopediaNotificationType notification, List<string> newItems )
		{
			m_EncyclopediaNotification = notification;
			m_NewItems = newItems;
		}
	}
}
