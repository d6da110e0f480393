using Messaging;

namespace OverGame
{
	public class CutsceneState : GenericStateMachine.State
	{
		// CutsceneOverlayScreen reads whether to show its overlay here
		public static readonly int CUTSCENE_OVERLAY_CHANNEL = MessagingManager.Hash( "cutsceneoverlay" );
		// CutsceneOverlayScreen queues a message here when the player skips the cutscene
		public static readonly int CUTSCENE_CHANNEL = MessagingManager.Hash( "cutscene" );

		private CutsceneDescriptor m_CutsceneDescriptor;

		public CutsceneState(CutsceneDescriptor cutsceneDescriptor)
		{
			m_CutsceneDescriptor = cutsceneDescriptor;
		}

		public override void Enter(GenericStateMachine.GameEntity entity)
		{
			((GameManager)entity).LoadLevelCallback(m_CutsceneDescriptor.m_CutsceneName, OnFinishLoad);
		}

		// the overlay screen looks for the cutscene's controller in the loaded scene
		private void OnFinishLoad()
		{
			MessagingManager.Instance.QueueMessage(CUTSCENE_OVERLAY_CHANNEL, new QueuedMessage.CutsceneOverlayMessage(m_CutsceneDescriptor.m_ShowOverlay));
			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, EventSystem.UIEvent.SHOW_CUTSCENE_OVERLAY);
		}

		public override void Exit(GenericStateMachine.GameEntity entity)
		{
			if (MessagingManager.Instance.HasQueueItems(CUTSCENE_CHANNEL))
			{
				MessagingManager.Instance.DequeueMessage(CUTSCENE_CHANNEL);
				AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.SKIPPED_CINEMATIC, m_CutsceneDescriptor.name);
			}
		}
	}
}
