using System.Collections.Generic;
using System.Linq;
using CameraGame;
using FindingMonstersSaveManager;
using OverGame;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindingMonsters.Tests
{
	// A level played through the host from the map: the first level of the forest, normal mode, two films, the Yeti
	public class HostLevelTests : HostTest
	{
		readonly List<int> m_ExpectedScores = new List<int>();

		// A shot of the Yeti's pose at this moment: scored by the pose's rarity and the moment's value (a quarter of it when repeated)
		void Shoot( bool repeated )
		{
			MonsterController yeti = GameObject.Find( "Yeti" ).GetComponent<MonsterController>();
			// Pose score times moment score: for example, 3 times 30 is 90.
			int score = ScoreTypeReader.Instance.GetPoseScoreValue( yeti.GetCurrentStatePoseRarity() ) * ScoreTypeReader.Instance.GetMomentScoreValue( yeti.GetCurrentStateMoment() );
			// A repeat scores a quarter by integer division: 90 gives 22.
			m_ExpectedScores.Add( repeated ? score / 4 : score );
			ShutterClick();
		}

		// The same pose and moment again: waits for the Yeti's animation to come back to the first photo's moment
		void ShootTheSamePoseAgain()
		{
			MonsterController yeti = GameObject.Find( "Yeti" ).GetComponent<MonsterController>();
			MomentPhoto first = m_Photos[0].m_MomentsPhoto[0];
			// Up to 1000 frames of 0.02 s, 20 s, until both the moment and the animation match the
			// first photo's. If they never do, it shoots anyway.
			for( int i = 0; i < 1000 && ( yeti.GetCurrentMomentID() != first.m_MomentID || yeti.mMonsterAnimationController.GetAnimationName() != first.m_AnimationName ); i++ )
			{
				Frames( 1, 0.02f );
			}
			Shoot( true );
		}

		void PlayFirstLevel()
		{
			StartFirstLevel();
			Shoot( false );
			ShootTheSamePoseAgain();
			Run( "wait 8" );
		}

		[Fact]
		public void TwoPhotosOfTheSamePoseEndTheLevelWithTheirScoresAndCogsOnTheResultScreen()
		{
			EnterFirstLevel();
			Assert.IsType<CameraGameState>( GameManager.Instance.GetCurrentState() );
			StartPopupView popup = Find<StartPopupView>();
			Assert.True( popup.gameObject.activeInHierarchy );
			// The same thresholds Cogs counts.
			Assert.Equal( new[] { "200", "500", "800" }, new[] { Text( popup, "OneCogScore" ), Text( popup, "TwoCogsScore" ), Text( popup, "ThreeCogsScore" ) } );
			Assert.Equal( "2", Text( Find<FilmCounterView>(), "FilmAmount" ) );

			Run( "call StartPopup StartPopupView.ClosePopup" );
			Assert.True( GameObject.Find( "CountDownPopup" ).activeInHierarchy );
			// Ends the countdown at once instead of waiting for it.
			Run( "call CountDownPopup CountDownController.CountDownEnded", "wait 1" );
			Assert.Equal( AIController.AIGameState.GAME, CameraGameManager.Instance.m_CurrentState );

			Shoot( false );
			// The label is refreshed before it is read.
			Run( "call CameraHUD FilmCounterView.UpdateFilmLabel" );
			Assert.Equal( "1", Text( Find<FilmCounterView>(), "FilmAmount" ) );
			Assert.Equal( AIController.AIGameState.GAME, CameraGameManager.Instance.m_CurrentState );

			ShootTheSamePoseAgain();
			Run( "call CameraHUD FilmCounterView.UpdateFilmLabel" );
			Assert.Equal( "0", Text( Find<FilmCounterView>(), "FilmAmount" ) );
			// The last film is used, so the game is over.
			Assert.Equal( AIController.AIGameState.POST_GAME, CameraGameManager.Instance.m_CurrentState );
			Assert.False( m_Photos[0].m_MonsterRepeated );
			// Only the second photo is flagged as a repeat.
			Assert.True( m_Photos[1].m_MonsterRepeated );
			Assert.Equal( m_ExpectedScores, m_Photos.ConvertAll( p => p.m_PhotoScore ) );

			// the film-over notification closes itself, the result follows
			Run( "wait 8" );
			Assert.IsType<CameraResultGameState>( GameManager.Instance.GetCurrentState() );
			Assert.Equal( m_Photos, m_Result.m_ValidPhotos );   // one photo a shutter shot, each shot over while the game stood still
			int total = m_ExpectedScores[0] + m_ExpectedScores[1];
			Assert.Equal( total, m_Result.m_ValidPhotoScore );
			// For example, a total of 600 earns 2 cogs.
			Assert.Equal( Cogs( total ), m_Result.m_Cog );

			ScoreScreenView scoreScreen = Find<EndGameScreen>().m_ScoreScreen;
			Assert.Equal( total.ToString(), Text( scoreScreen, "Score" ) );
			Assert.Equal( m_ExpectedScores[0].ToString(), Text( scoreScreen.transform.Find( "PicturesTaken/Picture1" ), "Score" ) );
			Assert.Equal( m_ExpectedScores[1].ToString(), Text( scoreScreen.transform.Find( "PicturesTaken/Picture2" ), "Score" ) );
			// Two photos fill only two picture slots.
			Assert.False( scoreScreen.transform.Find( "PicturesTaken/Picture3" ).gameObject.activeSelf );
			Assert.Equal( m_Result.m_Cog, CountShownCogs( scoreScreen ) );
			Assert.Empty( m_Errors );
		}

		// With no mask yet the selfie is locked: the countdown does not show its button, nor does a zoom in and out
		[Fact]
		public void ALockedSelfieStaysHiddenAfterAZoomInAndOut()
		{
			EnterFirstLevel();
			// No mask means the selfie is locked.
			MaskManager.Instance.CurrentMask = null;
			StartRound();
			Animator hud = GameObject.Find( "CameraHUD" ).GetComponent<Animator>();
			Assert.False( hud.GetBool( "ShowSelfie" ) );
			Run( "wait 1", "pinch out", "wait 1", "pinch in" );
			Assert.False( CameraController.Instance.IsZoomed );
			Assert.False( hud.GetBool( "ShowSelfie" ) );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ContinuingFromTheResultUnlocksTheNextLevelAndTheResultIsSaved()
		{
			PlayFirstLevel();
			Assert.Equal( LevelInfo.LevelState.LOCKED, Level( "Level_02" ).m_LevelState );   // until the map is back
			Run( "call EndGameScreen EndGameScreen.ContinueButtonHandler", "wait 4" );

			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );
			// After continuing, the characters are still on the first level's token.
			Assert.Same( MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TOKEN_1 ), MapManager.Instance.m_CurrentActiveToken );
			Assert.NotEqual( LevelInfo.LevelState.LOCKED, Level( "Level_02" ).m_LevelState );
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4" );
			Assert.Same( MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TOKEN_2 ), MapManager.Instance.m_CurrentActiveToken );

			// a new run of the game on the same save: the level's result and the unlock are kept, the characters wait at the last token
			int total = m_ExpectedScores[0] + m_ExpectedScores[1];
			StandIn.Reset();
			BootToMap();
			Assert.Equal( LevelInfo.LevelState.FINISHED, Level( "Level_01" ).m_LevelState );
			Assert.Equal( total, Level( "Level_01" ).m_Score );
			Assert.Equal( Cogs( total ), Level( "Level_01" ).CheckCogsOnLevel() );
			Assert.NotEqual( LevelInfo.LevelState.LOCKED, Level( "Level_02" ).m_LevelState );
			TokenController second = MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TOKEN_2 );
			// Within 0.5 units of the second token's respawn point.
			Assert.True( Vector3.Distance( second.m_MainRespawnPoint.transform.position, OverworldCharacterManager.instance.GetMainCharacter().transform.position ) < 0.5f );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheTutorialWakesTheYetiWithATapAndGoesToTheMapOnceItsFilmsAreTaken()
		{
			Boot();
			Run( "wait 5", "call StartScreen StartScreenView.StartHandler", "call StartScreen StartScreenView.StartHandler", "call Slot0 SlotSelectionItemView.SlotClick",
				"call CharSelectScreen CharSelectScreen.StartExploringGame", "wait 1", "key Space", "key Space", "wait 5" );
			Assert.Equal( "Forest_Level_Tutorial", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );

			// the Yeti stands mid-screen; woken, it looks around, then a photo of it starts the tutorial's game of three films
			Run( "tap 640 360", "wait 10" );
			// Four clicks: the first starts the game, then three films are taken.
			for( int i = 0; i < 4; i++ )
			{
				Run( "call CameraModeScreen CameraModeScreen.ShutterClick", "wait 2" );
			}
			Run( "wait 8" );
			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );
			Assert.Equal( LevelInfo.LevelState.FINISHED, MapManager.Instance.GetTutorialLevel().m_LevelState );
			Assert.Empty( m_Errors );
		}

		// the level's cog thresholds (World/Forest/Levels/Level_01)
		static int Cogs( int score )
		{
			// The number of thresholds reached: 199 earns 0 cogs, 500 earns 2, 800 or more earns
			// 3.
			return new[] { 200, 500, 800 }.Count( threshold => score >= threshold );
		}

		static int CountShownCogs( ScoreScreenView screen )
		{
			int shown = 0;
			for( int i = 1; i <= 3; i++ )
			{
				// A slot counts as shown when its cog image is enabled.
				if( screen.transform.Find( "CogSlot" + i + "/Cog" ).GetComponent<Image>().enabled ) shown++;
			}
			return shown;
		}
	}
}
