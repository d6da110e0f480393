using Encyclopedia;

namespace Messaging.QueuedMessage
{
	// Queued on ENCYCLOPEDIA_PREVIOUS_SCREEN: the encyclopedia reopens on this screen, skipping its intro
	public class EncyclopediaPreviousScreenMessage : SimpleMessage
	{
		public EncyclopediaController.ScreenName m_ScreenName;
	}
}
