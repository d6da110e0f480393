using System;
using System.Linq;
using Audio;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class AudioManagerTests : EngineTest, IDisposable
	{
		private readonly LoggedErrors m_Log = new LoggedErrors();

		public void Dispose()
		{
			m_Log.Dispose();
		}

		private static bool Live( string path )
		{
			return FMOD.Studio.EventInstance.Live.Any( e => e.Path == path );
		}

		// The pause screen's sound and music switches
		private static PauseScreenView BuildPauseScreen()
		{
			PauseScreenView pause = null;
			StandIn.Build( () =>
			{
				pause = new GameObject( "PauseScreen" ).AddComponent<PauseScreenView>();
				foreach( string field in new[] { "m_SoundToggle", "m_MusicToggle" } )
				{
					GameObject go = new GameObject( field );
					CustomToggle toggle = go.AddComponent<CustomToggle>();
					StandIn.SetField( toggle, "m_Animator", go.AddComponent<Animator>() );
					StandIn.SetField( toggle, "m_IsOn", true );
					StandIn.SetField( pause, field, toggle );
				}
			} );
			return pause;
		}

		[Fact]
		public void PlaysAndStopsSoundsAndMusicByNameAndFreesTheirEvents()
		{
			BootScene.Build();
			Frames( 1 );
			Assert.True( BootScene.Playing( "event:/Music/theme_music" ) );

			AudioManager.Instance.PlaySfx( AudioFMODEvents.SFX.MAIN_CLICK );
			Assert.True( BootScene.Playing( "event:/SFX/main_click" ) );
			AudioManager.Instance.StopSfx( AudioFMODEvents.SFX.MAIN_CLICK );
			Assert.False( BootScene.Playing( "event:/SFX/main_click" ) );

			AudioManager.Instance.PlayMusic( AudioFMODEvents.GRASSLANDS.ASSET_NAME );
			Frames( 1 );
			Assert.False( Live( "event:/SFX/main_click" ) );
			Assert.False( BootScene.Playing( "event:/Music/theme_music" ) );
			Assert.True( BootScene.Playing( "event:/Music/music_forest" ) );

			AudioManager.Instance.PlaySfx( AudioFMODEvents.SFX.MAIN_CLICK );
			AudioManager.Instance.StopAllSounds();
			Assert.False( BootScene.Playing( "event:/SFX/main_click" ) );
			Assert.False( BootScene.Playing( "event:/Music/music_forest" ) );
			Assert.Empty( m_Log.m_Errors );
		}

		[Fact]
		public void SoundAndMusicSwitchedOffAreSavedAndStaySilentOnTheNextRunUntilSwitchedOn()
		{
			BootScene.Build();
			PauseScreenView pause = BuildPauseScreen();
			Frames( 1 );
			pause.SoundToggled( false );
			pause.MusicToggled( false );
			Assert.False( BootScene.Playing( "event:/Music/theme_music" ) );

			StandIn.Reset();
			BootScene.Build();
			Frames( 1 );
			Assert.False( AudioManager.Instance.SfxIsOn );
			Assert.False( AudioManager.Instance.MusicIsOn );
			Assert.False( BootScene.Playing( "event:/Music/theme_music" ) );
			AudioManager.Instance.PlaySfx( AudioFMODEvents.SFX.MAIN_CLICK );
			Assert.False( Live( "event:/SFX/main_click" ) );

			AudioManager.Instance.MusicToggle( true );
			Assert.True( BootScene.Playing( "event:/Music/theme_music" ) );
			Assert.Empty( m_Log.m_Errors );
		}
	}
}
