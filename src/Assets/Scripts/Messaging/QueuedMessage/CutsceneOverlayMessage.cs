namespace Messaging.QueuedMessage
{
	// Queued on CutsceneState.CUTSCENE_OVERLAY_CHANNEL: whether the cutscene's skip overlay shows
	public class CutsceneOverlayMessage : SimpleMessage
	{
		public bool m_Overlay;

		public CutsceneOverlayMessage(bool overlay)
		{
			m_Overlay = overlay;
		}
	}
}
