using System;
using System.IO;
using System.Linq;
using FindingMonstersSaveManager;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The scenes' sounds as the host reports them ([sound], [snapshot]: from the FMOD stand-in's event instances)
	public class HostSoundTests : HostTest
	{
		const string Footstep = "[sound] event:/SFX/characters_footsteps starts";

		readonly StringWriter m_Report = new StringWriter();

		// The host reports to m_Report from now on (its first report tells what plays now)
		private void Listen()
		{
			// The boot before this reported to TextWriter.Null, so nothing run earlier reaches
			// m_Report.
			m_Host = new Host.Commands( m_Report );
		}

		// The lines reported since the last call
		private string[] Heard()
		{
			// Split on '\n' with trimmed entries, so the '\r' of a Windows line end and any blank
			// line drop out. Each line can then be matched whole.
			string[] lines = m_Report.ToString().Split( '\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries );
			// Emptied after each read, so every call returns only the lines since the previous
			// one. A call whose result is dropped throws away what came before it.
			m_Report.GetStringBuilder().Clear();
			return lines;
		}

		private static MonsterAnimationController Yeti()
		{
			return GameObject.Find( "Yeti" ).GetComponent<MonsterAnimationController>();
		}

		private static string YetiSound()
		{
			// A state's sound is named after its animation: an animation "roar" is expected as
			// "event:/Monsters/Yeti/roar".
			return "event:/Monsters/Yeti/" + Yeti().CurrentAIState.animation.name;
		}

		// Runs until the Yeti enters another state (10 s at most); the lines reported meanwhile
		private string[] UntilTheYetiChangesState()
		{
			AIStateDescriptor state = Yeti().CurrentAIState;
			Until( () => Yeti().CurrentAIState != state, 10f );
			return Heard();
		}

		[Fact]
		public void EachYetiStatePlaysItsLinkedSoundUntilItExitsAndThePausesSoundSwitchSilencesTheLevel()
		{
			StartFirstLevel();
			Listen();
			Run( "wait 0.1" );
			Assert.Contains( "[sound] event:/Ambience/ambience_forest starts", Heard() );

			// No stop is checked at the first change: the state left then was not recorded.
			string previous = null;
			for( int i = 0; i < 2; i++ )
			{
				string[] heard = UntilTheYetiChangesState();
				Assert.Contains( "[sound] " + YetiSound() + " starts", heard );
				Assert.True( Playing( YetiSound() ) );
				if( previous != null )
				{
					Assert.Contains( "[sound] " + previous + " stops", heard );
					Assert.False( Playing( previous ) );
				}
				previous = YetiSound();
			}

			// sound off: the ambience and the environment's sounds stop, the setting is saved, no state's sound starts any more
			Run( "back", "call PanelPause PauseScreenView.SoundToggled false" );
			string[] off = Heard();
			Assert.Contains( "[sound] event:/Ambience/ambience_forest stops", off );
			Assert.Contains( "[sound] event:/Environment/environment_forest stops", off );
			// The default 1 is passed, so 0 can only be the saved switch.
			Assert.Equal( 0, SaveManager.Instance.LoadInt( SaveTokensSettings.SOUND_SETTING, 1, SaveManager.SaveType.GLOBAL ) );
			Run( "call PanelPause PauseScreenView.OnInGameExitAnimationEnd" );
			Assert.DoesNotContain( UntilTheYetiChangesState(), line => line.StartsWith( "[sound] event:/Monsters/" ) && line.EndsWith( " starts" ) );
			Assert.False( Playing( YetiSound() ) );
			Assert.Empty( m_Errors );
		}

		// A level's pause pauses what is heard; its resume plays it again
		[Fact]
		public void ALevelsPausePausesItsMusicAndAmbienceAndItsResumePlaysThemAgain()
		{
			StartFirstLevel();
			Listen();
			Run( "wait 0.1" );
			Heard();
			Run( "back" );
			string[] paused = Heard();
			Assert.Contains( "[music] event:/Music/music_forest paused", paused );
			Assert.Contains( "[sound] event:/Ambience/ambience_forest paused", paused );
			Run( "call PanelPause PauseScreenView.ResumeGame", "call PanelPause PauseScreenView.OnInGameExitAnimationEnd" );
			string[] resumed = Heard();
			Assert.Contains( "[music] event:/Music/music_forest resumes", resumed );
			Assert.Contains( "[sound] event:/Ambience/ambience_forest resumes", resumed );
			Assert.Empty( m_Errors );
		}

		// The Yeti's stomps (its clip's event) each play the stomp sound, from the emitter its prefab holds
		[Fact]
		public void EachStompOfTheMonsterPlaysItsStompSound()
		{
			StartFirstLevel();
			FMOD_StudioEventEmitter stomp = Yeti().gameObject.AddComponent<FMOD_StudioEventEmitter>();
			// The event starts only from PlayStompSound, so each start heard is a stomp's.
			stomp.startEventOnAwake = false;
			stomp.asset = new FMODAsset { name = "yeti_stomp", path = "event:/Monsters/Yeti/yeti_stomp" };
			// The field is named as a string: renaming it in MonsterSoundController is caught only
			// when this test runs.
			StandIn.SetField( Yeti().GetComponent<Audio.MonsterSoundController>(), "m_StompSoundEmitter", stomp );
			Listen();
			for( int i = 0; i < 2; i++ )
			{
				Run( "call Yeti MonsterSoundController.PlayStompSound" );
				Assert.Contains( "[sound] event:/Monsters/Yeti/yeti_stomp starts", Heard() );
			}
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheCharactersStepWhileTheyWalkTheTokenSoundsOnArrivalAndThePauseAppliesItsSnapshot()
		{
			BootToMap();
			Listen();
			Run( "wait 0.1" );
			Assert.Contains( "[sound] event:/Ambience/ambience_forest starts", Heard() );

			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4" );
			string[] walk = Heard();
			// Without the token's sound IndexOf gives -1, Take takes nothing and the footstep
			// count fails.
			int arrival = Array.IndexOf( walk, "[sound] event:/SFX/token_start starts" );
			Assert.True( walk.Take( arrival ).Count( line => line == Footstep ) >= 2 );
			Run( "wait 2" );
			Assert.DoesNotContain( Footstep, Heard() );

			Run( "back" );
			Assert.Contains( "[snapshot] snapshot:/pause applied", Heard() );
			Run( "back", "call CanvasPause PauseScreenView.OnExitAnimationEnd" );
			Assert.Contains( "[snapshot] snapshot:/pause released", Heard() );
			Assert.Empty( m_Errors );
		}
	}
}
