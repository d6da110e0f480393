/*
 * Tests how map progress flows from play to save: levels unlock as the levels they need earn cogs,
 * the map scene plays and saves the unlock, best scores and the last visited token survive a
 * restart, cogs are counted per area, a new game resets the slot, and another slot can be peeked.
 * ProgressWorld builds the boot managers with the descriptors under the test output's Data folder
 * and selects a slot. It then sends the messages the game sends: ENTER_STATE to enter the map, and
 * LOAD_LEVEL_MESSAGE followed by PHOTO_RESULT to play a level. Restart tears the scene down and
 * rebuilds the managers on the same slot, so assertions after it can see only what was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Achievements;
using AnalyticsModule;
using CameraGame;
using Encyclopedia;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class MapManagerTests : EngineTest
	{
		[Fact]
		public void LevelUnlocksOnceTheLevelItRequiresHasItsCogs()
		{
			// Boot clears the shared error list, so the Errors checks below count only what this
			// test logs.
			ProgressWorld.Boot();
			LevelInfo forest1 = ProgressWorld.Level( "Progress/Map/Forest1" );
			LevelInfo forest2 = ProgressWorld.Level( "Progress/Map/Forest2" );

			// Level states are worked out when the map handles ENTER_STATE, so each change is
			// checked after an EnterMap.
			ProgressWorld.EnterMap();
			Assert.Equal( LevelInfo.LevelState.LOCKED, forest2.m_LevelState );

			// Forest1's 150 earns the cogs Forest2 needs in the test data. The new state shows
			// only on the next map entry, as NOT_ANIMATED, because no map scene is loaded to play
			// the unlock.
			ProgressWorld.Play( forest1, 150 );
			ProgressWorld.EnterMap();

			Assert.Equal( LevelInfo.LevelState.NOT_ANIMATED, forest2.m_LevelState );
			Assert.True( MapManager.Instance.CheckLevelRestriction( forest2 ) );

			// The score was saved with the level: it is there after a restart
			ProgressWorld.Restart();
			// A LevelInfo taken before Restart belongs to the managers that were torn down, so the
			// level is looked up again.
			forest1 = ProgressWorld.Level( "Progress/Map/Forest1" );
			Assert.Equal( 150f, forest1.m_Score );
			Assert.Equal( LevelInfo.LevelState.FINISHED, forest1.m_LevelState );
			Assert.True( MapManager.Instance.CheckLevelRestriction( ProgressWorld.Level( "Progress/Map/Forest2" ) ) );
		}

		[Fact]
		public void TheMapSceneUpPlaysTheUnlockOfTheNewLevelsAndSavesIt()
		{
			ProgressWorld.Boot();
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest1" ), 150 );
			// The recorders are registered before the scene loads, so messages sent while it loads
			// and runs are caught.
			List<SimpleEvent> shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEvent.SHOW_EXPLORING_GAME );
			List<SimpleEvent> idle = ProgressWorld.Record( DefaultChannels.EXPLORER, TransitionEvent.OVERWORLD_ENTERED_IDLE );

			LoadForestScene();
			// The unlock runs over the frames after ENTER_STATE, not within the dispatch itself.
			Frames( 2 );

			LevelInfo forest2 = ProgressWorld.Level( "Progress/Map/Forest2" );
			Assert.Equal( LevelInfo.LevelState.ANIMATED_AND_NOT_PLAYED, forest2.m_LevelState );
			Assert.Same( MapManager.Instance.GetTutorialLevel(), MapManager.Instance.GetCurrentActiveTokenInfo() );
			// Assert.Single means each message was sent exactly once during the unlock.
			Assert.Single( shown );
			Assert.Single( idle );
			Assert.Empty( ProgressWorld.Errors );

			// The ANIMATED_AND_NOT_PLAYED state the scene reached was saved, so it is read back
			// after the restart.
			ProgressWorld.Restart();
			Assert.Equal( LevelInfo.LevelState.ANIMATED_AND_NOT_PLAYED, ProgressWorld.Level( "Progress/Map/Forest2" ).m_LevelState );
		}

		[Fact]
		public void ATokenWithoutAMonsterEndsItsUnlock()
		{
			ProgressWorld.Boot();
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest1" ), 150 );

			// With every token's m_Monster nulled, the unlock still reaches the same state and
			// logs no error.
			LoadForestScene( false );
			Frames( 2 );

			Assert.Equal( LevelInfo.LevelState.ANIMATED_AND_NOT_PLAYED, ProgressWorld.Level( "Progress/Map/Forest2" ).m_LevelState );
			Assert.Empty( ProgressWorld.Errors );
		}

		[Fact]
		public void AfterALevelWithDialoguesTheMapChecksThemInsteadOfIdling()
		{
			ProgressWorld.Boot();
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest2" ), 50 );
			List<SimpleEvent> check = ProgressWorld.Record( DefaultChannels.EXPLORER, TransitionEvent.CHECK_DIALOGUES );
			List<SimpleEvent> idle = ProgressWorld.Record( DefaultChannels.EXPLORER, TransitionEvent.OVERWORLD_ENTERED_IDLE );

			// No frames are run, so the choice between CHECK_DIALOGUES and idling is made while
			// ENTER_STATE is being dispatched.
			LoadForestScene();

			Assert.Single( check );
			Assert.Empty( idle );
		}

		[Fact]
		public void ALevelKeepsItsBestScore()
		{
			ProgressWorld.Boot();
			LevelInfo forest1 = ProgressWorld.Level( "Progress/Map/Forest1" );
			ProgressWorld.Play( forest1, 250 );
			// The lower second score leaves the cogs at the 2 that 250 earned: the best score is
			// kept, in memory and in the save.
			ProgressWorld.Play( forest1, 50 );
			Assert.Equal( 2, forest1.CheckCogsOnLevel() );

			ProgressWorld.Restart();
			Assert.Equal( 2, ProgressWorld.Level( "Progress/Map/Forest1" ).CheckCogsOnLevel() );
		}

		[Fact]
		public void LastVisitedTokenIsSavedAndFoundAgain()
		{
			ProgressWorld.Boot();
			// The token is saved together with its area. After the restart the manager starts in
			// that area, and TOKEN_1 of ICE resolves to Ice1.
			MapManager.Instance.SaveLastVisitedToken( TokenController.TokenNumber.TOKEN_1, AreaDescriptor.AreaType.ICE );

			ProgressWorld.Restart();

			Assert.Equal( AreaDescriptor.AreaType.ICE, MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType );
			Assert.Same( ProgressWorld.Level( "Progress/Map/Ice1" ), MapManager.Instance.GetLastVisitedLevel() );
		}

		[Fact]
		public void AreaCogsCountOnlyTheAreasOwnLevels()
		{
			ProgressWorld.Boot();
			LevelInfo ice1 = ProgressWorld.Level( "Progress/Map/Ice1" );
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Tutorial" ), 10 );
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest1" ), 100 );
			ProgressWorld.Play( ice1, 100 );

			// The tutorial's cog and the other area's don't count for the forest's two
			Assert.Equal( 1, MapManager.Instance.GetCogsCountByArea( AreaDescriptor.AreaType.FOREST ) );
			// With Forest2 unplayed, the forest has 1 cog, which is short of what Ice1's path
			// needs.
			Assert.False( MapManager.Instance.CheckLevelPathRestriction( ice1 ) );

			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest2" ), 100 );
			// Forest2's cog brings the forest to the count Ice1's path requires in the test data.
			Assert.True( MapManager.Instance.CheckLevelPathRestriction( ice1 ) );
		}

		[Fact]
		public void NewGameLocksTheLevelsAndOpensTheTutorial()
		{
			ProgressWorld.Boot();
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest1" ), 300 );
			MapManager.Instance.SaveLastVisitedToken( TokenController.TokenNumber.TOKEN_1, AreaDescriptor.AreaType.ICE );

			// The slot deleted, then a new game on it (SlotSelectionScreenView, CharSelectScreen)
			SaveManager.Instance.PerformReset( 0 );
			SaveManager.Instance.SelectSlot( 0 );
			// Restart then rebuilds from the emptied slot, so the assertions below read what a
			// fresh slot loads.
			MapManager.Instance.ResetMapManager();
			ProgressWorld.Restart();

			LevelInfo forest1 = ProgressWorld.Level( "Progress/Map/Forest1" );
			Assert.Equal( LevelInfo.LevelState.LOCKED, forest1.m_LevelState );
			Assert.Equal( 0f, forest1.m_Score );
			// A fresh slot opens only the tutorial, and the map is back in the first area, FOREST.
			Assert.Equal( LevelInfo.LevelState.NOT_ANIMATED, MapManager.Instance.GetTutorialLevel().m_LevelState );
			Assert.Equal( AreaDescriptor.AreaType.FOREST, MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType );
		}

		[Fact]
		public void PeekReadsAnotherSlotWithoutChangingTheLoadedOne()
		{
			// The progress is made in slot 1, and then slot 0 is loaded over it.
			ProgressWorld.Boot( 1 );
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest1" ), 200 );
			SaveManager.Instance.SelectSlot( 0 );

			// Peek reads slot 1's forest levels without selecting that slot. Index 1 is Forest1,
			// the only one played, hence 200.
			List<LevelInfo> slot1 = MapManager.Instance.PeekLevelInfosOfType( 1, AreaDescriptor.AreaType.FOREST );

			Assert.Equal( 200f, slot1[1].m_Score );
			Assert.Equal( 2, MapManager.Instance.GetTotalCogsDone( slot1 ) );
			// The loaded slot 0 is untouched by both the play in slot 1 and the peek.
			Assert.Equal( 0f, ProgressWorld.Level( "Progress/Map/Forest1" ).m_Score );
		}

		// The forest's map scene is loaded (ExplorerGameState): its area and a token per level (its token's animation, and its
		// monster's if monsters), then the map's ENTER_STATE
		static void LoadForestScene( bool monsters = true )
		{
			// Registering the prefab makes the Resources.Load of "Token" below give an object that
			// carries a TokenController.
			StandIn.RegisterPrefab( "Token", typeof( TokenController ) );
			StandIn.Build( () =>
			{
				new GameObject( "Area" ).AddComponent<AreaController>();
				// One token per forest level in the area's order: tutorial, then the two numbered
				// tokens.
				foreach( TokenController.TokenNumber number in new[] { TokenController.TokenNumber.TUTORIAL, TokenController.TokenNumber.TOKEN_1, TokenController.TokenNumber.TOKEN_2 } )
				{
					TokenController token = UnityEngine.Object.Instantiate( Resources.Load<GameObject>( "Token" ) ).GetComponent<TokenController>();
					token.m_TokenNumber = number;
					// This is the path ATokenWithoutAMonsterEndsItsUnlock checks: a token with no
					// monster.
					if( !monsters ) token.m_Monster = null;
					// Its popups face the overworld camera, not in this scene
					token.m_InfoPopupController.gameObject.SetActive( false );
					token.m_LevelInfoPopupController.gameObject.SetActive( false );
				}
			} );
			// The map state is entered only after the scene objects exist, so the area and its
			// tokens can answer ENTER_STATE.
			ProgressWorld.EnterMap();
		}
	}

	// The boot scene's managers that the map, the achievements, the lore and the masks rest on, fed the tests' descriptors (Data/)
	internal static class ProgressWorld
	{
		/// <summary>
		/// The test descriptors are read from a Data folder next to the test assembly.
		/// </summary>
		static readonly string s_DataPath = Path.Combine( AppContext.BaseDirectory, "Data" );

		/// <summary>
		/// The resources path is pointed at Data only for this one load and restored in finally,
		/// even on a throw. Other loads, such as the "Token" prefab, keep the usual path.
		/// </summary>
		public static T Load<T>( string path ) where T : UnityEngine.Object
		{
			string resources = StandIn.ResourcesPath;
			StandIn.ResourcesPath = s_DataPath;
			try
			{
				return Resources.Load<T>( path );
			}
			finally
			{
				StandIn.ResourcesPath = resources;
			}
		}

		// What the game logged as an error or exception since the last Boot (exceptions in Unity messages are logged, not thrown)
		public static readonly List<string> Errors = new List<string>();

		/// <summary>
		/// The handler is added once for the process and never removed, so Errors fills across
		/// tests until the next Boot clears it.
		/// </summary>
		static ProgressWorld()
		{
			Application.logMessageReceived += ( message, stack, type ) =>
			{
				if( type == LogType.Error || type == LogType.Exception )
				{
					Errors.Add( message );
				}
			};
		}

		// Builds the managers and loads the slot, as the slot screen does
		public static void Boot( int slot = 0 )
		{
			// The list is cleared before the managers are built, so errors logged during boot
			// still count.
			Errors.Clear();
			BootManagers( slot );
		}

		static void BootManagers( int slot )
		{
			StandIn.Build( () =>
			{
				new GameObject( "SaveManager" ).AddComponent<SaveManager>();
				new GameObject( "Localization" ).AddComponent<FMLocalizationManager>();
				new GameObject( "Analytics" ).AddComponent<Analytics>();
				new GameObject( "EncyclopediaNotifications" ).AddComponent<EncyclopediaNotificationManager>();
				// SetField fills each manager's private descriptor field before it runs, as its
				// scene would.
				StandIn.SetField( new GameObject( "Achievements" ).AddComponent<AchievementsManager>(), "m_AchievementSet", Load<AchievementSet>( "Progress/Achievements/Set" ) );
				// The area order, Forest then Ice, is the order the map manager is given its areas
				// in.
				StandIn.SetField( new GameObject( "Map" ).AddComponent<MapManager>(), "m_AreaDescriptors", new List<AreaDescriptor> { Load<AreaDescriptor>( "Progress/Map/Forest" ), Load<AreaDescriptor>( "Progress/Map/Ice" ) } );
				StandIn.SetField( new GameObject( "Lore" ).AddComponent<LoreManager>(), "m_LoreDescriptor", Load<LoreDescriptor>( "Progress/Lore/Lore" ) );
				StandIn.SetField( new GameObject( "Masks" ).AddComponent<MaskManager>(), "m_MaskUnlockableDescriptors", new List<MaskUnlockableDescriptor> { Load<MaskUnlockableDescriptor>( "Progress/Masks/BareFace" ), Load<MaskUnlockableDescriptor>( "Progress/Masks/Frog" ) } );
			} );
			// The slot is selected only after every manager exists. Restart reuses this step, so
			// it reopens the same slot.
			SaveManager.Instance.SelectSlot( slot );
		}

		// The game closed and opened again on the same save
		public static void Restart( int slot = 0 )
		{
			// Errors is not cleared here, so an error logged during the restart still fails the
			// tests that check it.
			StandIn.Reset();
			BootManagers( slot );
		}

		public static LevelInfo Level( string path )
		{
			// The descriptor asset is loaded and matched to the LevelInfo held by the current
			// MapManager.
			return MapManager.Instance.FindLevelByDescriptor( Load<LevelDescriptor>( path ) );
		}

		// The map scene is up (ExplorerGameState's OnFinishLoad)
		public static void EnterMap()
		{
			MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, SimpleEvent.ENTER_STATE, new SimpleEvent() );
		}

		// The level's token is chosen (TokenController) and its camera game ends with the score
		public static void Play( LevelInfo level, int score )
		{
			// LOAD_LEVEL_MESSAGE comes first, so the photo result that follows is scored against
			// this level.
			MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, TokenController.LOAD_LEVEL_MESSAGE, new LoadLevelEvent( level ) );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.CAMERA_GAME, CameraResultEvent.PHOTO_RESULT, new CameraResultEvent( new GameResult { m_ValidPhotoScore = score } ) );
		}

		// Every message the UI is sent on a channel, from now on
		public static List<SimpleEvent> Record( int channel, int message )
		{
			List<SimpleEvent> events = new List<SimpleEvent>();
			// The handler is never unregistered. The returned list keeps filling with each later
			// dispatch of the message on that channel.
			MessagingManager.Instance.RegisterEvent( channel, message, e => events.Add( e ) );
			return events;
		}
	}
}
