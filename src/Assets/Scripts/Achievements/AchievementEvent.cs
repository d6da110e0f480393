using Messaging;
using Messaging.EventSystem;
using Achievements;

namespace AchievementEventSystem
{
	/// <summary>
	/// Dispatched on the ACHIEVEMENTS channel by an AchievementController when it completes.
	/// </summary>
	public class AchievementEvent : SimpleEvent
	{
		public static readonly int ACHIEVEMENT_COMPLETE = MessagingManager.Hash( "achievementcomplete" );

		public AchievementController m_AchievementController;

		public AchievementEvent( AchievementController controller )
		{
			m_AchievementController = controller;
		}
	}
}
