using System;
using System.Linq;
using CameraGame;
using InteractiveObjects;
using OverGame;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindingMonsters.Tests
{
	// Each game mode's level of the forest, played through the host from the map to its result and back
	public class HostModeTests : HostTest
	{
		// From the map to the level's token (by fast travel, the encyclopedia's way to a level) and its popup's play button
		void EnterLevel( string name )
		{
			BootToMap();
			// The popup still open after the walk is the tutorial's, the token the kids start on.
			// Closing it leaves the target's popup, whose Button plays.
			MapManager.Instance.FastTravelToDescriptorToken( Level( name ).LvlDescriptor );
			Run( "wait 4", "call LevelInfoPopup_TUTORIAL InfoPopupController.DisablePopup", "click Button", "wait 3" );
			KeepPhotosAndResult();
		}

		void StartLevel( string name )
		{
			EnterLevel( name );
			StartRound();
		}

		static string YetiState()
		{
			return GameObject.Find( "Yeti" ).GetComponent<AIController>().CurrentState.name;
		}

		static AIController.AIGameState GameState()
		{
			return CameraGameManager.Instance.m_CurrentState;
		}

		// The result's valid photos and score are the photos the mode's rule lets through
		void AssertResult( int totalPictures, params int[] validPhotos )
		{
			Until( () => m_Result != null, 60f );
			Assert.Equal( validPhotos.Length, m_Result.m_ValidPhotos.Count );   // the best photo first
			foreach( int i in validPhotos ) Assert.Contains( m_Photos[i], m_Result.m_ValidPhotos );
			Assert.Equal( validPhotos.Sum( i => m_Photos[i].m_PhotoScore ), m_Result.m_ValidPhotoScore );
			Assert.Equal( totalPictures, m_Result.m_TotalPictures );
			Assert.IsType<CameraResultGameState>( GameManager.Instance.GetCurrentState() );
		}

		// Continuing from the result: the map, the level finished with its score
		void ContinueToMap( string name )
		{
			Run( "call EndGameScreen EndGameScreen.ContinueButtonHandler", "wait 4" );
			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );
			Assert.Equal( LevelInfo.LevelState.FINISHED, Level( name ).m_LevelState );
			Assert.Equal( m_Result.m_ValidPhotoScore, Level( name ).m_Score );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void APhotoOfTheYetiInTheMaskRulesStateEndsTheMaskLevel()
		{
			StartLevel( "Level_Mask" );
			Until( () => YetiState() == "Yeti_Idle", 60f );
			ShutterClick();
			// A photo in Idle leaves the round running; only LookAround ends it.
			Assert.Equal( AIController.AIGameState.GAME, GameState() );

			Until( () => YetiState() == "Yeti_LookAround", 60f );
			ShutterClick();
			Assert.Equal( AIController.AIGameState.POST_GAME, GameState() );
			AssertResult( 3, 0, 1 );
			ContinueToMap( "Level_Mask" );
		}

		static int[] RoyaleBar()
		{
			RoyaleCollectibleItemSlot[] slots = UnityEngine.Object.FindObjectsOfType<RoyaleCollectibleItemSlot>();
			// The count of slots filled by the player, then the count filled by the monster.
			return new[] { slots.Count( s => s.m_Player.enabled ), slots.Count( s => s.m_Monster.enabled ) };
		}

		[Fact]
		public void RoyaleFilmsTakenWithTapsAreThePlayersToShootAndTheYetiGrabsTheOthers()
		{
			StartLevel( "Level_Royale" );
			InteractiveObjectFilm[] films = UnityEngine.Object.FindObjectsOfType<InteractiveObjectFilm>();
			Assert.Equal( 2, films.Length );
			// each on its own spawner, out of the Yeti's avoid radius
			Assert.NotEqual( films[0].transform.position, films[1].transform.position );
			Assert.All( films, f => Assert.True( Vector3.Distance( f.transform.position, GameObject.Find( "Yeti" ).transform.position ) > FilmManager.MONSTER_CLOUD_RADIUS ) );
			ShutterClick();
			Assert.Empty( m_Photos );   // no film yet

			// the Yeti goes for a film; two taps take it first: it goes, the Yeti stops, and the player has the film to shoot
			Until( () => YetiState() == "Yeti_ChaseFilm", 60f );
			InteractiveObjectFilm film = GameObject.Find( "Yeti" ).GetComponent<MonsterAIEntity>().m_TargetInteractableItem.GetComponent<InteractiveObjectFilm>();
			Vector3 point = Camera.main.WorldToViewportPoint( film.transform.position );
			// The film's viewport point scaled to screen pixels, where the tap lands.
			string tap = "tap " + point.x * Screen.width + " " + point.y * Screen.height;
			Run( tap );
			// The first tap starts taking the film, the second finishes it.
			Assert.IsType<FilmInteractingState>( film.GetCurrentState() );
			Run( tap );
			Assert.NotEqual( "Yeti_ChaseFilm", YetiState() );
			// The wait lets the film go. The label is refreshed by hand before it is read.
			Run( "wait 1.5", "call CameraHUD FilmCounterView.UpdateFilmLabel" );
			Assert.True( film == null );
			Assert.Equal( "1", GameObject.Find( "FilmAmount" ).GetComponent<Text>().text );
			Assert.Equal( new[] { 1, 0 }, RoyaleBar() );
			ShutterClick();
			Assert.Single( m_Photos );

			// the Yeti walks to a film and takes it
			Until( () => RoyaleBar()[1] > 0, 60f );
			Assert.Equal( 1, RoyaleBar()[0] );
			AssertResult( 1, 0 );
			ContinueToMap( "Level_Royale" );
		}

		// The Yeti amid the spawners, every free one in its avoid radius: a new film goes to a free one, not one holding a film
		[Fact]
		public void WithEveryFreeSpawnerNearTheYetiANewFilmGoesToAFreeSpawner()
		{
			StartLevel( "Level_Royale" );
			// Placed here, the Yeti has every free spawner within its avoid radius.
			GameObject.Find( "Yeti" ).transform.position = new Vector3( 0f, 0f, 20f );
			FilmManager.mInstance.SpawnFilm();   // as a film taken does
			// Picked 20 times, so that any pick landing on a spawner holding a film would show.
			for( int i = 0; i < 20; i++ )
			{
				Assert.Null( FilmManager.mInstance.GetViableSpawner().CurrentFilm );
			}
			Run( "wait 2.5" );
			// Three distinct positions: no spawner holds two films.
			Assert.Equal( 3, UnityEngine.Object.FindObjectsOfType<InteractiveObjectFilm>().Select( f => f.transform.position ).Distinct().Count() );
			Assert.Empty( m_Errors );
		}

		// A film's feedback balloon (the monster's balloon prefab, an animator's), spawned again and again over a session: its
		// holder takes the deformation's size increment once, not once more each time
		[Fact]
		public void AFilmFeedbackBalloonSpawnedAgainKeepsItsSize()
		{
			Boot();
			GameObject go = new GameObject( "FilmFeedback" );
			// The object stays inactive until its fields are set, since Unity calls the
			// component's Awake only when the object becomes active.
			go.SetActive( false );
			FilmFeedbackController feedback = go.AddComponent<FilmFeedbackController>();
			GameObject holder = new GameObject( "Holder" );
			holder.transform.SetParent( go.transform, false );
			StandIn.SetField( feedback, "m_MonsterFeedbacksHolder", holder );
			StandIn.SetField( feedback, "m_MonsterFeedbacksPrefab", Resources.Load<GameObject>( "Monster/FeedbackBalloon" ) );
			go.SetActive( true );
			for( int i = 0; i < 3; i++ )
			{
				feedback.SpawnFeedback( MonsterFeedback.Type.QUESTION );
			}
			// Three spawns and the scale is still 1.5: the increment was applied once.
			Assert.Equal( new Vector3( 1.5f, 1.5f, 1.5f ), holder.transform.localScale );
			Assert.Empty( m_Errors );
		}

		static string RoundShown()
		{
			return UnityEngine.Object.FindObjectOfType<RoundScreenView>().GetComponentInChildren<Text>().text;
		}

		[Fact]
		public void TheRoundLevelPlaysItsTwoRoundsBetweenTheirScreensThenShowsTheResult()
		{
			EnterLevel( "Level_Round" );
			for( int round = 1; round <= 2; round++ )
			{
				Assert.Equal( round.ToString(), RoundShown() );
				Run( "call RoundStartScreen RoundScreenView.ContinueClick" );
				StartRound();
				ShutterClick();
				ShutterClick();
				Assert.Equal( AIController.AIGameState.POST_GAME, GameState() );
				Run( "wait 8" );
				// After a round, the screen shows the number of rounds done.
				Assert.Equal( round.ToString(), RoundShown() );   // the rounds done
				Assert.IsType<CameraGameState>( GameManager.Instance.GetCurrentState() );
				Run( "call RoundEndingScreen RoundScreenView.ContinueClick" );
			}
			Assert.Equal( 4, m_Photos.Count );
			Assert.Equal( 2, FMOD.Studio.EventInstance.Live.Count( e => e.Path == "event:/SFX/objectives" ) );   // one round start each
			AssertResult( 0, 2, 3 );   // the last round's photos; the film total is the last rule's, the round's (none)
			ContinueToMap( "Level_Round" );

			// the result is kept in the save
			StandIn.Reset();
			BootToMap();
			Assert.Equal( LevelInfo.LevelState.FINISHED, Level( "Level_Round" ).m_LevelState );
			Assert.Equal( m_Result.m_ValidPhotoScore, Level( "Level_Round" ).m_Score );
		}

		[Fact]
		public void TheZoomLevelScoresOnlyThePhotosTakenZoomedIn()
		{
			StartLevel( "Level_Zoom" );
			ShutterClick();
			Run( "pinch out" );
			ShutterClick();
			ShutterClick();
			AssertResult( 3, 1, 2 );
			// Every photo scored, so the rule, not the score, leaves out the unzoomed first one.
			Assert.True( m_Photos.All( p => p.m_PhotoScore > 0 ) );
			ContinueToMap( "Level_Zoom" );
		}

		[Fact]
		public void TheBodyPartsLevelScoresOnlyThePhotosFramingTheRulesParts()
		{
			StartLevel( "Level_BodyParts" );
			ShutterClick();
			Run( "pinch out", "gyro 25 0", "wait 1" );   // the Yeti's left arm out of the picture
			ShutterClick();
			Run( "gyro 0 0", "wait 1" );
			ShutterClick();
			// The photo without the left arm still scores, yet the rule leaves it out of the
			// result.
			Assert.DoesNotContain( CameraMode.ElementScoreType.ARM_LEFT, m_Photos[1].m_BodyParts );
			Assert.True( m_Photos[1].m_PhotoScore > 0 );
			AssertResult( 3, 0, 2 );
			ContinueToMap( "Level_BodyParts" );
		}

		[Fact]
		public void TheAnimationLevelScoresOnlyThePhotosOfTheYetiWaving()
		{
			StartLevel( "Level_Animation" );
			ShutterClick();
			Run( "gyro 90 0", "wait 1", "gyro 0 0", "wait 0.3" );   // the camera turned away and back: the Yeti waves
			Assert.Equal( "Yeti_Wave", YetiState() );
			ShutterClick();
			// The third photo is taken after the wave, so only the second is valid.
			Until( () => YetiState() != "Yeti_Wave", 60f );
			ShutterClick();
			AssertResult( 3, 1 );
			ContinueToMap( "Level_Animation" );
		}
	}
}
