using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// Each test starts from an empty engine world with an empty save folder
	public abstract class EngineTest
	{
		protected EngineTest()
		{
			// the last test's world goes first: what its objects save as they go (SaveManager.OnDestroy) stays in its own folder
			StandIn.Reset();
			// A fresh folder per test, named by a new GUID, so no test reads another's saves.
			StandIn.PersistentDataPath = Path.Combine( Path.GetTempPath(), "FindingMonstersTests", Guid.NewGuid().ToString( "N" ) );
			// Resets again so the new world starts on the new folder.
			StandIn.Reset();
		}

		/// <summary>
		/// Each frame advances by deltaTime, so at the default 0.1 s, Frames( 10 ) is one second.
		/// </summary>
		protected static void Frames( int count, float deltaTime = 0.1f )
		{
			for( int i = 0; i < count; i++ )
			{
				StandIn.Frame( deltaTime );
			}
		}

		// The expected lines stand in the output in that order
		protected static void AssertInOrder( string output, params string[] expected )
		{
			int at = 0;
			foreach( string line in expected )
			{
				int found = output.IndexOf( line, at, StringComparison.Ordinal );
				Assert.True( found >= 0, "expected \"" + line + "\" after position " + at + " in:\n" + output );
				// The next search starts after the end of this match, so two expected lines can
				// never match the same text.
				at = found + line.Length;
			}
		}

		// Whether an instance of the FMOD event (by path) is playing
		protected static bool Playing( string path )
		{
			return FMOD.Studio.EventInstance.Live.Any( e =>
			{
				FMOD.Studio.PLAYBACK_STATE state;
				e.getPlaybackState( out state );
				return e.Path == path && state == FMOD.Studio.PLAYBACK_STATE.PLAYING;
			} );
		}
	}
}
