using UnityEngine;
using System;
using System.Collections;
using Audio;

namespace OverGame
{
	/// <summary>
	/// The game's state machine, on the boot scene's root object: kept across scene loads,
	/// with the managers that don't keep themselves living under it.
	/// </summary>
	public class GameManager : GenericStateMachine.GameEntity
	{
		private static GameManager m_Instance;

		// While a phone call is ongoing the audio plays at volume 0
		[HideInInspector]
		public bool m_CallOngoing;

		private bool m_IsPaused;

		public static GameManager Instance
		{
			get { return m_Instance; }
		}

		public bool IsPaused
		{
			get { return m_IsPaused; }
		}

		public override void Awake()
		{
			base.Awake();
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			ChangeState(new LogoGameState());
			ThirdPartyServices.InitAllServices();
		}

		public void ChangeState(GenericStateMachine.State state)
		{
			SetState(state);
		}

		/// <summary>
		/// Loads the scene by name and calls back once it is loaded.
		/// </summary>
		public void LoadLevelCallback(string scene, Action onLoaded)
		{
			StartCoroutine(LoadLevel(scene, onLoaded));
		}

		private IEnumerator LoadLevel(string scene, Action onLoaded)
		{
			yield return Application.LoadLevelAsync(scene);

			// one frame more: the scene's objects run their Start, where they listen to the state's events
			yield return null;

			onLoaded();
		}

		/// <summary>
		/// Stops the game's time and applies the pause snapshot; the callers that also want the audio paused pass true.
		/// </summary>
		public void Pause(bool pauseAudio)
		{
			m_IsPaused = true;
			Time.timeScale = 0.0f;
			PauseSnapshot(1.0f);

			if (pauseAudio)
			{
				AudioManager.Instance.PauseAllSounds();
			}
		}

		/// <summary>
		/// Starts the game's time again, releases the pause snapshot and resumes the sounds a pause paused.
		/// </summary>
		public void UnPause()
		{
			m_IsPaused = false;
			Time.timeScale = 1.0f;
			PauseSnapshot(0.0f);
			AudioManager.Instance.ResumeAllSounds();
		}

		private void PauseSnapshot(float intensity)
		{
			Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.SNAPSHOT,
				new Messaging.EventSystem.AudioEvent(intensity, AudioFMODEvents.Snapshot.PAUSE, AudioFMODEvents.Snapshot.SnapshotParameter.INTENSITY));
		}
	}
}
