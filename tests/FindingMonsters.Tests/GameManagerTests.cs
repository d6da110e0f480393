using System;
using System.Collections.Generic;
using System.Linq;
using Audio;
using Encyclopedia;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using Messaging.QueuedMessage;
using OverGame;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The boot scene's objects that the first states call: the game manager root, the save and the audio
	internal static class BootScene
	{
		public static GameManager Build()
		{
			GameManager manager = null;
			StandIn.Build( () =>
			{
				GameObject root = new GameObject( "GameManager" );
				manager = root.AddComponent<GameManager>();
				Child( root, "SaveManager" ).AddComponent<SaveManager>();
				Child( root, "EncyclopediaNotificationManager" ).AddComponent<EncyclopediaNotificationManager>();
				new GameObject( "FMOD_StudioSystem" ).AddComponent<FMOD_StudioSystem>();
				AudioManager audio = new GameObject( "AudioManager" ).AddComponent<AudioManager>();
				StandIn.SetField( audio, "m_AudioListener", Child( audio.gameObject, "AudioListener" ) );
				StandIn.SetField( audio, "m_BackgroundMusicDescriptor", Resources.Load<AudioListDescriptor>( "Audio/BackgroundMusicDescriptor" ) );
				StandIn.SetField( audio, "m_SfxAudioDescriptor", Resources.Load<AudioListDescriptor>( "Audio/SfxAudioDescriptor" ) );
				StandIn.SetField( audio, "m_AmbienceAudioDescriptor", Resources.Load<AudioListDescriptor>( "Audio/AmbienceAudioDescriptor" ) );
				StandIn.SetField( audio, "m_SnapshotAudioDescriptor", Resources.Load<AudioListDescriptor>( "Audio/SnapshotAudioDescriptor" ) );
			} );
			return manager;
		}

		private static GameObject Child( GameObject parent, string name )
		{
			GameObject go = new GameObject( name );
			go.transform.SetParent( parent.transform, false );
			return go;
		}

		// Whether an instance of the event (by path) is playing
		public static bool Playing( string path )
		{
			return FMOD.Studio.EventInstance.Live.Any( e =>
			{
				FMOD.Studio.PLAYBACK_STATE state;
				e.getPlaybackState( out state );
				return e.Path == path && state == FMOD.Studio.PLAYBACK_STATE.PLAYING;
			} );
		}
	}

	// Collects the errors and exceptions the engine logs while a test runs
	internal sealed class LoggedErrors : IDisposable
	{
		public readonly List<string> m_Errors = new List<string>();

		public LoggedErrors()
		{
			Application.logMessageReceived += OnLog;
		}

		private void OnLog( string condition, string stackTrace, LogType type )
		{
			if( type == LogType.Exception || type == LogType.Error )
			{
				m_Errors.Add( condition );
			}
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
		}
	}

	public class GameManagerTests : EngineTest, IDisposable
	{
		private readonly LoggedErrors m_Log = new LoggedErrors();

		public void Dispose()
		{
			m_Log.Dispose();
		}

		[Fact]
		public void StartShowsTheLogoThenTheSplashThenTheMainMenuEachAfterTwoSeconds()
		{
			GameManager manager = BootScene.Build();
			List<string> events = new List<string>();
			MessagingManager.Instance.RegisterEvent( DefaultChannels.LOGO, SimpleEvent.ENTER_STATE, e => events.Add( "logo enter" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_LOGO_SCREEN, e => events.Add( "show logo" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.LOGO, SimpleEvent.EXIT_STATE, e => events.Add( "logo exit" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_LOADING_SCREEN, e => events.Add( "show loading" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.MAIN_MENU, SimpleEvent.ENTER_STATE, e => events.Add( "menu enter" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN, e => events.Add( "show start" ) );

			Frames( 3, 0.5f );
			Assert.IsType<LogoGameState>( manager.GetCurrentState() );
			Assert.Equal( new[] { "logo enter", "show logo" }, events );
			Assert.True( BootScene.Playing( "event:/Music/theme_music" ) );
			Assert.Contains( "Init " + ThirdPartyServices.CRITTERCISM_APP_ID, CrittercismAndroid.Recorded );

			Frames( 1, 0.5f );
			Assert.IsType<SplashGameState>( manager.GetCurrentState() );
			Frames( 3, 0.5f );
			Assert.IsType<SplashGameState>( manager.GetCurrentState() );
			Frames( 1, 0.5f );
			Assert.IsType<MainMenuGameState>( manager.GetCurrentState() );

			Assert.Equal( new[] { "logo enter", "show logo", "logo exit", "show loading", "menu enter", "show start" }, events );
			Assert.Empty( m_Log.m_Errors );
		}

		[Fact]
		public void ACutsceneLoadsItsSceneKeepingTheBootObjectsThenQueuesItsOverlayAndShowsIt()
		{
			GameManager manager = BootScene.Build();
			Frames( 1 );
			StandIn.RegisterScene( "Cutscene_Intro", () => new GameObject( "CutsceneController" ) );
			CutsceneDescriptor cutscene = new CutsceneDescriptor { m_CutsceneName = "Cutscene_Intro", m_ShowOverlay = false };
			CutsceneOverlayMessage shown = null;
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_CUTSCENE_OVERLAY, e =>
			{
				Assert.NotNull( GameObject.Find( "CutsceneController" ) );
				shown = (CutsceneOverlayMessage)MessagingManager.Instance.DequeueMessage( CutsceneState.CUTSCENE_OVERLAY_CHANNEL );
			} );

			manager.ChangeState( new CutsceneState( cutscene ) );
			Assert.Null( shown );
			Frames( 3 );

			Assert.NotNull( shown );
			Assert.False( shown.m_Overlay );
			Assert.True( AudioManager.Instance != null );
			Assert.True( SaveManager.Instance != null );
			Assert.True( EncyclopediaNotificationManager.Instance != null );
			Assert.NotNull( GameObject.Find( "FMOD_StudioSystem" ) );
			Assert.Empty( m_Log.m_Errors );
		}
	}
}
