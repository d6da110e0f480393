/*
 * Achievement notification event carrying an AchievementDescriptor; its IDs cover showing the
 * notification and its hiding.
 */
using Messaging;
using Achievements;

namespace Messaging.EventSystem
{
	/// <summary>
	/// SimpleEvent event;
	/// </summary>
	public class UIEventAchievementNotification : SimpleEvent 
	{
		public static readonly int SHOW_ACHIEVEMENT_NOTIFICATION = MessagingManager.Hash( "showachievementnotification" );
		public static readonly int ON_HIDE_ACHIEVEMENT_NOTIFICATION = MessagingManager.Hash( "onhideachievementnotification" );
		
		public AchievementDescriptor achievement;

		public UIEventAchievementNotification( AchievementDescriptor achievement )
		{
			// The this. prefix is needed because the parameter has the same name as the field it
			// sets.
			this.achievement = achievement;
		}
	}
}
