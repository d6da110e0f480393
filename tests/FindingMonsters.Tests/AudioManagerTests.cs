/*
 * Drives AudioManager through a booted host and checks FMOD events by path, asking which instances
 * are playing and which still exist. Each test has its own LoggedErrors, which xUnit disposes
 * after the test, and each test ends by asserting that nothing was logged.
 */
using System;
using System.Linq;
using Audio;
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

		/// <summary>
		/// Unlike Playing, this is true for any instance of the path that still exists, whatever
		/// its playback state, so it tells a stopped event apart from a freed one.
		/// </summary>
		private static bool Live( string path )
		{
			return FMOD.Studio.EventInstance.Live.Any( e => e.Path == path );
		}

		[Fact]
		public void PlaysAndStopsSoundsAndMusicByNameAndFreesTheirEvents()
		{
			Host.Boot.Create();
			Frames( 1 );
			Assert.True( Playing( "event:/Music/theme_music" ) );

			AudioManager.Instance.PlaySfx( AudioFMODEvents.SFX.MAIN_CLICK );
			Assert.True( Playing( "event:/SFX/main_click" ) );
			AudioManager.Instance.StopSfx( AudioFMODEvents.SFX.MAIN_CLICK );
			Assert.False( Playing( "event:/SFX/main_click" ) );

			AudioManager.Instance.PlayMusic( AudioFMODEvents.GRASSLANDS.ASSET_NAME );
			// The switch is checked only after a frame; by then the click stopped earlier no
			// longer has a live instance.
			Frames( 1 );
			Assert.False( Live( "event:/SFX/main_click" ) );
			Assert.False( Playing( "event:/Music/theme_music" ) );
			Assert.True( Playing( "event:/Music/music_forest" ) );

			AudioManager.Instance.PlaySfx( AudioFMODEvents.SFX.MAIN_CLICK );
			AudioManager.Instance.StopAllSounds();
			Assert.False( Playing( "event:/SFX/main_click" ) );
			Assert.False( Playing( "event:/Music/music_forest" ) );
			Assert.Empty( m_Log.m_Errors );
		}

		// What the scenes and the data leave out: an emitter no one assigned, an ambience the ambience list does not hold
		[Fact]
		public void AnUnassignedEmitterPlaysNothingAndAnAmbienceMissingFromTheListLeavesThePlayingOne()
		{
			Host.Boot.Create();
			Frames( 1 );
			AudioManager.Instance.PlaySfx( (FMOD_StudioEventEmitter)null );

			// Forest is set first, so the desert call, naming an ambience the list lacks, has a
			// playing ambience to leave alone.
			AudioManager.Instance.SetAudioParameters( new LevelAudioInfo { m_AssetName = "ambience_forest", m_ParameterName = "Token" }, AudioManager.AudioType.SFX );
			AudioManager.Instance.SetAudioParameters( new LevelAudioInfo { m_AssetName = "ambience_desert", m_ParameterName = "Token" }, AudioManager.AudioType.SFX );
			Frames( 1 );
			Assert.True( Playing( "event:/Ambience/ambience_forest" ) );
			Assert.Empty( m_Log.m_Errors );
		}
	}
}
