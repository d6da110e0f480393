using Messaging;
using Achievements;

namespace Messaging.QueuedMessage
{
	/// <summary>
	/// Queued on the DARE_LIST channel when a dare of the level's list is completed.
	/// </summary>
	public class DareAchievementMessage : SimpleMessage
	{
		public DareListController m_DareListController;

		public DareAchievementMessage( DareListController controller )
		{
			m_DareListController = controller;
		}
	}
}
