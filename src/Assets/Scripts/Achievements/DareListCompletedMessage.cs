using Messaging;
using Achievements;

namespace Messaging.QueuedMessage
{
	/// <summary>
	/// Queued on the DARE_LIST channel when every dare of a level's list is completed.
	/// </summary>
	public class DareListCompletedMessage : SimpleMessage
	{
		public DareListSet m_DareListSet;

		public DareListCompletedMessage( DareListSet dareList )
		{
			m_DareListSet = dareList;
		}
	}
}
