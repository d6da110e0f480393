/*
 * Plays the map's story through the host and checks the tagged lines it reports. BootReporting
 * creates the game and then a Host.Commands that writes into m_Output. InOrder passes that whole
 * output and the expected lines to AssertInOrder, then checks that m_Errors is empty.
 * ContinueBefore saves the levels ahead of a target as finished and loads slot 0, so a test starts
 * on the map next to that target. PlayTheLevelHere plays the level whose popup is shown and
 * returns to the map, and ContinueAgain reloads the slot to check that something shows only once.
 */
using System.IO;
using FindingMonstersSaveManager;
using OverGame;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The map's story played through the host: dialogues, travel, links, cutscenes, the intro and the ending, the reactions
	public class HostStoryTests : HostTest
	{
		/// <summary>
		/// Holds every line reported since BootReporting; tests search it whole, count in it, or
		/// read it from a remembered length onwards.
		/// </summary>
		readonly StringWriter m_Output = new StringWriter();
		/// <summary>
		/// Advances the shown dialogue by one line; each dialogue played here takes three calls.
		/// </summary>
		const string Next = "call DialogueScreen DialogueController.Next";
		// a new game in slot 0, the intro skipped, the tutorial's Yeti woken up
		static readonly string[] ToTheTutorial = { "wait 8", "call Slot0 SlotSelectionItemView.SlotClick", "call CharSelectScreen CharSelectScreen.StartExploringGame", "wait 1",
			"key Space", "key Space", "wait 5", "tap 640 360", "wait 8" };

		// A run of the host that reports to m_Output
		void BootReporting()
		{
			Host.Boot.Create();
			// Made after Boot.Create, so the commands act on the created game and report into
			// m_Output.
			m_Host = new Host.Commands( m_Output );
		}

		// Slot 0 saved as if every level before the one at that path were finished with three cogs, continued on the token of the
		// level just before it
		void ContinueBefore( string levelPath )
		{
			BootReporting();
			LevelDescriptor target = Resources.Load<LevelDescriptor>( levelPath );
			// The target must come after at least one level, since the token saved as last visited
			// is the token of before.
			LevelInfo before = null;
			foreach( AreaManager area in MapManager.Instance.GetAllAreaManagers() )
			{
				foreach( LevelInfo level in area.m_AreaLevelInfos )
				{
					if( level.LvlDescriptor == target )
					{
						// On reaching the target, its area is saved with the levels already marked
						// in it; the target and the levels after it are not changed.
						area.SaveLevelInfos();
						// The characters will continue on the token of the level just before the
						// target, in that level's area.
						MapManager.Instance.SaveLastVisitedToken( before.LvlDescriptor.m_TokenNumberOnScene, MapManager.Instance.FindAreaByDescriptor( before.LvlDescriptor ) );
						// Eight seconds, as on the way to the tutorial, before slot 0 is loaded
						// from the slot screen.
						Run( "wait 8", "call SlotSelectionScreen SlotSelectionScreenView.LoadGame 0", "wait 3" );
						return;
					}
					// State and score are set on the live LevelInfo first, so that the
					// SaveLevelInfos call for its area writes them.
					level.m_Score = 800f;
					level.m_LevelState = LevelInfo.LevelState.FINISHED;
					before = level;
				}
				// An area passed through whole is saved with each of its levels finished.
				area.SaveLevelInfos();
			}
		}

		// The round of the level whose popup shows, two photos of the Yeti, its result (and dare list), then back to the map (the
		// cutscene of a level it unlocks played to its end)
		void PlayTheLevelHere()
		{
			// "click Button" is the play button of the shown popup; after it the level's round
			// starts.
			Run( "click Button", "wait 3" );
			StartRound();
			YetiInView( true );
			ShutterClick();
			ShutterClick();
			// Eight seconds let the result screen come up after the two films, and the continue
			// leaves it.
			Run( "wait 8", "call EndGameScreen EndGameScreen.ContinueButtonHandler", "wait 3" );
			if( GameManager.Instance.GetCurrentState() is CameraResultGameState )   // past the level's dare list
			{
				Run( "call EndGameScreen EndGameScreen.ContinueButtonHandler", "wait 3" );
			}
			if( GameManager.Instance.GetCurrentState() is CutsceneState )
			{
				// The default Until waits out an unlock cutscene, then three seconds pass for the
				// map.
				Until( () => !( GameManager.Instance.GetCurrentState() is CutsceneState ) );
				Run( "wait 3" );
			}
		}

		// From the map back to the title, and the slot continued
		void ContinueAgain()
		{
			// The same title route as a fresh continue, with five seconds for the map to load.
			Run( "call ExplorerScreen ExplorerScreen.QuitGameClick", "wait 1", "call StartScreen StartScreenView.StartHandler", "call StartScreen StartScreenView.StartHandler",
				"call SlotSelectionScreen SlotSelectionScreenView.LoadGame 0", "wait 5" );
		}

		void InOrder( params string[] expected )
		{
			AssertInOrder( m_Output.ToString(), expected );
			Assert.Empty( m_Errors );
		}

		static OverworldCharacterController Character( bool main )
		{
			return main ? OverworldCharacterManager.instance.GetMainCharacter() : OverworldCharacterManager.instance.GetSecondaryCharacter();
		}

		[Fact]
		public void TheTutorialsSpindleLinesShowInItsBalloon()
		{
			BootReporting();
			Run( ToTheTutorial );
			InOrder( "[scene] Forest_Level_Tutorial", "[spindle] Find the monster and tap it!" );
		}

		[Fact]
		public void TheMapIntroPlaysOnTheFirstEntryAfterTheTutorialThenItsDialogueAndOnlyOnce()
		{
			BootReporting();
			Run( ToTheTutorial );
			// Four shutter clicks, as in the level tests' tutorial run, end the tutorial and send
			// the game to the map.
			for( int i = 0; i < 4; i++ )
			{
				ShutterClick();
			}
			Run( "wait 5" );
			// Five seconds after the tutorial, the main character is under scripted control, which
			// shows the intro has begun.
			Assert.IsType<OverworldCharacterStateScripted>( Character( true ).GetCurrentState() );
			// Three Next calls step through the intro's dialogue of Spindle, Tess and Liam.
			Run( "wait 10", Next, Next, Next, "wait 6" );
			InOrder( "[scene] Forest_Map", "[anim] Spindle: Spindle_Intro_Arrive", "[sound] event:/Characters/characters_intro_start starts", "[dialogue] Spindle (Happy): Welcome to the Grasslands!", "[dialogue] Tess (Surprised)",
				"[dialogue] Liam (Laughing)", "[screen] ExplorerScreen", "[anim] Boy: Boy_Intro_Cheer" );
			// After the intro, Spindle is gone and the main character has no parent.
			Assert.Null( GameObject.Find( "Spindle" ) );
			Assert.Null( Character( true ).transform.parent );

			// the next entry has no intro
			ContinueAgain();
			Assert.IsNotType<OverworldCharacterStateScripted>( Character( true ).GetCurrentState() );
		}

		[Fact]
		public void BackFromALevelTheCharactersReactUntilTheirAnimationEnds()
		{
			// Continued on the token before Level_02, so the level played is the one on that
			// token.
			ContinueBefore( "World/Forest/Levels/Level_02" );
			PlayTheLevelHere();
			Assert.IsType<OverworldCharacterStateIdle>( Character( true ).GetCurrentState() );
			Assert.IsType<OverworldCharacterStateIdle>( Character( false ).GetCurrentState() );
			InOrder( "[result]", "[scene] Forest_Map", "[anim] Boy: Boy_LevelSuccess", "[anim] Girl: Girl_LevelSuccess", "[anim] Boy: Boy_Idle" );
		}

		[Fact]
		public void ALevelsDialogueShowsLineByLineBackOnTheMapThenAnUnlockedMasksPopupOnce()
		{
			ContinueBefore( "World/Forest/Levels/Level_02" );
			// A mask popup shown on loading is closed first; the walk then reaches the next token,
			// and the popup of the token left behind is closed.
			Run( "call MaskPopup MaskPopupView.ClosePopup", "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4", "call LevelInfoPopup_TOKEN_1 InfoPopupController.DisablePopup" );
			// a mask unlocked whose popup is still to be seen
			SaveManager.Instance.DeleteKey( SaveTokensMask.MASK_POPUP_VIEWED + "Mask_Whoopsie", SaveManager.SaveType.SLOT );
			PlayTheLevelHere();
			// Back on the map the dialogue comes first, and no mask popup shows until its third
			// line is passed.
			Assert.Null( GameObject.Find( "MaskPopup(Clone)" ) );
			Run( Next, Next );
			Assert.Null( GameObject.Find( "MaskPopup(Clone)" ) );
			Run( Next );
			for( int i = 0; i < 3 && GameObject.Find( "MaskPopup(Clone)" ) != null; i++ )   // and any other mask the level unlocked
			{
				// Each close waits a second for a further popup to show.
				Run( "call MaskPopup MaskPopupView.ClosePopup", "wait 1" );
			}
			Assert.Null( GameObject.Find( "MaskPopup(Clone)" ) );
			InOrder( "[dialogue] Tess (Happy): What a windy meadow!", "[dialogue] Liam (Concerned)", "[dialogue] Spindle (Surprised)", "[screen] ExplorerScreen", "[popup] Mask_Whoopsie" );

			// the next entry shows it no more
			int popups = m_Output.ToString().Split( "[popup]" ).Length;
			ContinueAgain();
			Assert.Equal( popups, m_Output.ToString().Split( "[popup]" ).Length );
		}

		[Fact]
		public void ALevelsTiedCutscenePlaysItsTimelineOnUnlockToItsEndThenReturnsToTheMapWithItsMusic()
		{
			// With every earlier level finished and saved, loading the slot starts the cutscene
			// tied to Level_10 at once.
			ContinueBefore( "World/Forest/Levels/Level_10" );
			Assert.IsType<CutsceneState>( GameManager.Instance.GetCurrentState() );
			Assert.True( Playing( "event:/SFX/cutscene_yeti" ) );
			Assert.True( Playing( "event:/Ambience/ambience_forest" ) );
			Assert.True( Playing( "event:/SFX/chat_popup" ) );
			Run( "wait 1", "key Space", "key Space" );   // its data shows no overlay: keys do not skip it
			Assert.IsType<CutsceneState>( GameManager.Instance.GetCurrentState() );
			// The cutscene gets ten seconds to hand back to the map.
			Until( () => GameManager.Instance.GetCurrentState() is ExplorerGameState, 10f );
			Run( "wait 3" );
			InOrder( "[scene] Cutscene_Forest_10", "[anim] Yeti: Yeti_Appear", "[screen] CutsceneOverlayScreen", "[anim] Kids: Kids_Wave", "[state] ExplorerGameState", "[music] event:/Music/music_forest", "[scene] Forest_Map" );
		}

		[Fact]
		public void TheTransitionPopupTravelsToTheIceMapWithItsMusicAndBack()
		{
			ContinueBefore( "World/Forest/Levels/Level_TransitionNext" );
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4" );
			Assert.Equal( TokenController.TokenNumber.TRANSITION_NEXT.ToString(), SaveManager.Instance.LoadString( SaveTokensLevels.LEVEL_LAST_VISITED, "", SaveManager.SaveType.SLOT ) );
			// the first area has no way back; a tap reaches only the way out's popup, not the hidden popups of the levels
			MapManager.Instance.TravelToPreviousArea();
			Run( "call LevelInfoPopup_TOKEN_10 InfoPopupController.DisablePopup", "click Button" );
			// The host reports a "?" line when no shown object matches a click, and the game stays
			// on the map.
			Assert.Contains( "? no shown object Button", m_Output.ToString() );
			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );

			// Only the output written after this length is checked for the travel's sounds.
			int travel = m_Output.ToString().Length;
			Run( "click TravelButton", "wait 4" );
			Assert.Equal( "Ice_Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
			Assert.DoesNotContain( "[sound] event:/Ambience/ambience_forest starts", m_Output.ToString().Substring( travel ) );   // only the new area's
			Assert.True( Playing( "event:/Music/music_ice" ) );
			Assert.True( Playing( "event:/Ambience/ambience_ice" ) && !Playing( "event:/Ambience/ambience_forest" ) );
			// The ice map is entered at its TRANSITION_PREV token, and NextLvl leads on from there
			// to TOKEN_1.
			Assert.Equal( TokenController.TokenNumber.TRANSITION_PREV, MapManager.Instance.m_CurrentActiveToken.m_TokenNumber );
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4" );
			Assert.Equal( TokenController.TokenNumber.TOKEN_1, MapManager.Instance.m_CurrentActiveToken.m_TokenNumber );

			// PrevtLvl returns to the way in, whose TravelButton takes the characters back to the
			// forest's TRANSITION_NEXT token.
			Run( "call ExplorerScreen ExplorerScreen.PrevtLvl", "wait 4", "click TravelButton", "wait 4" );
			Assert.Equal( TokenController.TokenNumber.TRANSITION_NEXT, MapManager.Instance.m_CurrentActiveToken.m_TokenNumber );
			InOrder( "[scene] Ice_Map", "[music] event:/Music/music_ice", "[scene] Forest_Map", "[music] event:/Music/music_forest" );
		}

		[Fact]
		public void TheIceLevelPlaysItsAreasAmbienceAndEnvironmentSounds()
		{
			ContinueBefore( "World/Ice/Levels/Level_TransitionNext" );
			// The popup shown on the ice's last token starts its level, and that level's scene
			// plays the ice ambience and environment sounds.
			Run( "click Button", "wait 3" );
			Assert.True( Playing( "event:/Ambience/ambience_ice" ) && Playing( "event:/Environment/environment_ice" ) );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheCharactersCrossALinkOnTheirPathWithItsTraverseAnimation()
		{
			ContinueBefore( "World/Ice/Levels/Level_TransitionNext" );
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 1.5" );
			// At 1.5 seconds into the walk, both characters are still traversing the link.
			Assert.IsType<OverworldCharacterStateTraversing>( Character( true ).GetCurrentState() );
			Assert.IsType<OverworldCharacterStateTraversing>( Character( false ).GetCurrentState() );
			Run( "wait 4" );
			Assert.Equal( TokenController.TokenNumber.TRANSITION_NEXT, MapManager.Instance.m_CurrentActiveToken.m_TokenNumber );
			InOrder( "[anim] Boy: Boy_Jump", "[anim] Girl: Girl_Jump", "[anim] Boy: Boy_Idle" );
		}

		[Fact]
		public void TheLastWayOutPlaysTheEndingThenItsCutsceneAndCreditsThenReturnsToTheMap()
		{
			ContinueBefore( "World/Ice/Levels/Level_TransitionNext" );
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 8", Next, Next, Next, "wait 3" );
			// After the ending's dialogue, the portal's animator has PortalTrigger set; 14 more
			// seconds bring the ending cutscene, and 12 after that bring the map.
			Assert.True( GameObject.Find( "Portal" ).GetComponent<Animator>().GetBool( "PortalTrigger" ) );
			Run( "wait 14" );
			Assert.IsType<CutsceneState>( GameManager.Instance.GetCurrentState() );
			Run( "wait 12" );
			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );
			InOrder( "[sound] event:/Characters/characters_ending_loop starts", "[anim] Boy: Boy_Ending_Board", "[anim] Spindle: Spindle_Ending_Board", "[dialogue] Spindle (Happy): You found every monster of the ice!",
				"[dialogue] Tess (Laughing)", "[anim] Boy: Boy_Ending_Fly", "[anim] Rug: Rug_Fly", "[sound] event:/Characters/characters_ending_exit starts", "[scene] Cutscene_Ending", "[anim] Kids: Kids_Home",
				"[credits] Game design: The design team", "[credits] Programming", "[credits] Art", "[credits] Special thanks: Our families and friends, Everyone who played",
				"[state] ExplorerGameState", "[music] event:/Music/music_ice", "[scene] Ice_Map" );
		}
	}
}
