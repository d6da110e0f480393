/*
 * Runs a camera level. On entry it queues the level's loading parameters and asks the UI for the
 * loading screen, then loads the level's scene through GameManager. Once the scene is loaded, it
 * tells the camera game's listeners to enter with the level and applies the level's audio. On exit
 * it tells them to leave.
 */
using Messaging;

namespace OverGame
{
	public class CameraGameState : GenericStateMachine.State
	{
		private LevelDescriptor m_LevelDescriptor;

		public CameraGameState(LevelDescriptor levelDescriptor)
		{
			m_LevelDescriptor = levelDescriptor;
		}

		public override void Enter(GenericStateMachine.GameEntity entity)
		{
			// the loading screen shows the level's monster once the level has been played, its silhouette before
			LevelInfo levelInfo = MapManager.Instance.GetCurrentAreaManager().GetLevelInfo(m_LevelDescriptor);
			// Compares LevelState by its declared order: any state declared before
			// PLAYED_NOT_FINISHED counts as a first time.
			bool firstTime = levelInfo.m_LevelState < LevelInfo.LevelState.PLAYED_NOT_FINISHED;

			// Queued before the dispatch below, whose handlers run at once, so the loading screen
			// finds the message when it shows.
			MessagingManager.Instance.QueueMessage(DefaultChannels.LOADING, new QueuedMessage.LoadingParametersMessage(m_LevelDescriptor.m_LoadingParameters, firstTime));
			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, EventSystem.UIEvent.SHOW_LOADING_SCREEN);

			((GameManager)entity).LoadLevelCallback(m_LevelDescriptor.m_LevelName, OnFinishLoad);
		}

		private void OnFinishLoad()
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.ENTER_STATE, new EventSystem.CameraEvent(m_LevelDescriptor));
			// Dispatched only after ENTER_STATE, so its handlers run after every ENTER_STATE
			// handler.
			MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.LATE_ENTER_STATE, new EventSystem.SimpleEvent());

			// the level's music parameters and ambience in camera mode, as ExplorerGameState sets the token's on the map, and its
			// environment's sounds
			LevelAudioInfosDescriptor audio = m_LevelDescriptor.m_LevelAudioInfoDescriptor;
			if (audio != null)
			{
				// Music parameters go to the MP3 type and ambience parameters to SFX.
				foreach (LevelAudioInfo info in audio.m_LevelAudioInfos) Audio.AudioManager.Instance.SetAudioParameters(info, Audio.AudioManager.AudioType.MP3);
				foreach (LevelAudioInfo info in audio.m_AmbienceAudioInfos) Audio.AudioManager.Instance.SetAudioParameters(info, Audio.AudioManager.AudioType.SFX);
			}
			Audio.AudioManager.Instance.PlayAllCurrentAudioEnvironmentSounds();
		}

		public override void Exit(GenericStateMachine.GameEntity entity)
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.EXIT_STATE, new EventSystem.SimpleEvent());
		}
	}
}
