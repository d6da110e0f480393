using System.IO;
using System.Linq;
using FindingMonstersSaveManager;
using OverGame;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindingMonsters.Tests
{
	// The score screen's photos, rate and share, the saved photos, the title's idle video and the testers' cheats, through the host
	public class HostDeviceTests : HostTest
	{
		// A level entered from the map played with two photos, up to its result screen
		void PlayToResult()
		{
			// Two shutter clicks use both films of the first level, which ends the round.
			StartRound();
			ShutterClick();
			ShutterClick();
			// Eight seconds reach the result screen.
			Run( "wait 8" );
			Assert.IsType<CameraResultGameState>( GameManager.Instance.GetCurrentState() );
		}

		static int GoogleAnalyticsEvents( string name )
		{
			// Only hits of kind "Event" with this label count.
			return GoogleAnalyticsV3.Recorded.Count( hit => hit.Kind == "Event" && hit.Label == name );
		}

		[Fact]
		public void NextAndPreviousPhotoStopAtTheEndsOfTheResultsPhotos()
		{
			EnterFirstLevel();
			PlayToResult();
			Text counter = GameObject.Find( "QualifiedPhotos" ).GetComponent<Text>();
			RawImage shown = GameObject.Find( "BestPhoto" ).GetComponent<RawImage>();
			Button next = GameObject.Find( "NextPhoto" ).GetComponent<Button>(), prev = GameObject.Find( "PrevPhoto" ).GetComponent<Button>();
			// Two photos, the first one shown: only "next" is enabled.
			Assert.Equal( "1/2", counter.text );
			Assert.True( next.enabled && !prev.enabled );

			// The second NextPhoto is called on the last photo, and the counter must stay at 2/2.
			Run( "call ScoreScreen ScoreScreenView.NextPhoto", "call ScoreScreen ScoreScreenView.NextPhoto" );
			Assert.Equal( "2/2", counter.text );
			Assert.Same( m_Result.m_ListPhotos[1].picture, shown.texture );
			Assert.True( !next.enabled && prev.enabled );

			// Likewise, the second PrevPhoto must leave the first photo shown.
			Run( "call ScoreScreen ScoreScreenView.PrevPhoto", "call ScoreScreen ScoreScreenView.PrevPhoto" );
			Assert.Equal( "1/2", counter.text );
			Assert.Same( m_Result.m_ListPhotos[0].picture, shown.texture );
			Assert.Empty( m_Errors );
		}

		// A level over with no photo: the result holds none, and its photo arrows (on the picture panel) are not shown
		[Fact]
		public void AResultWithNoPhotoShowsNoPhotoArrows()
		{
			EnterFirstLevel();
			StringWriter seen = new StringWriter();
			// A writer of its own, so the result's report can be read.
			m_Host = new Host.Commands( seen );
			StartRound();
			// No photo is taken: the round ends on its own, within 120 s.
			Until( () => GameManager.Instance.GetCurrentState() is CameraResultGameState, 120f );
			Run( "click NextPhoto" );
			Assert.Contains( "[result] score 0, cogs 0, photos 0, films 2", seen.ToString() );
			// The click fails because the arrow is not shown. The host reports that, and no error
			// is logged.
			Assert.Contains( "? no shown object NextPhoto", seen.ToString() );
			Assert.Empty( m_Errors );
		}

		// Every third level finished asks for a rating, then for a share: Rate opens the store, Share sends the picture to Android
		[Fact]
		public void TheThirdFinishedLevelAsksForARatingThenForAShare()
		{
			for( int finished = 1; finished <= 4; finished++ )
			{
				if( finished == 1 ) EnterFirstLevel();
				else Run( "click Button", "wait 3" );
				PlayToResult();
				Run( "call EndGameScreen EndGameScreen.ContinueButtonHandler", "wait 4" );
				// Only the third finished level shows the rate popup, only the fourth the share
				// popup.
				Assert.Equal( finished == 3, Object.FindObjectOfType<RateGamePopup>() != null );
				Assert.Equal( finished == 4, Object.FindObjectOfType<ShareGamePopup>() != null );
				if( finished == 3 ) Run( "call RateMePopup RateGamePopup.RateGame", "call RateMePopup RateGamePopup.DisablePopup", "wait 1" );
			}
			// Over all four levels the store is opened once.
			Assert.Equal( new[] { "market://details?id=com.findingmonsters.game" }, Application.OpenedURLs );

			Run( "call ShareMePopup ShareGamePopup.ShareGame", "call ShareMePopup ShareGamePopup.DisablePopup", "wait 1" );
			Assert.Contains( AndroidJavaObject.Recorded, call => call.StartsWith( "br.org.lanrevio.findingmonster.support.ContentShareHandler.invokeShare(null, byte[" ) );
			// Sharing is recorded in the global save.
			Assert.Equal( 1, SaveManager.Instance.LoadInt( SaveRateMeStatusTokens.SHARED, 0, SaveManager.SaveType.GLOBAL ) );
			Assert.Null( Object.FindObjectOfType<ShareGamePopup>() );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheSettingsAutoSaveChoiceSavesTheLevelsPhotosAfterTheWritePermission()
		{
			Boot();
			// The auto-save choice is made in the settings before a slot is loaded.
			Run( "wait 8", "call StartScreen StartScreenView.SettingsButtonHandler", "call SettingsScreen SettingsScreen.SelectNextAutoSave", "call SettingsScreen SettingsScreen.DisableSettingsScreen" );
			Run( "call SlotSelectionScreen SlotSelectionScreenView.LoadGame 0", "wait 3", "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4", "call LevelInfoPopup_TUTORIAL InfoPopupController.DisablePopup", "click Button", "wait 3" );
			PlayToResult();

			Assert.Contains( "br.org.lanrevio.findingmonster.support.DeviceInfos.RequestWritePermissions(null)", AndroidJavaObject.Recorded );
			string[] saved = Directory.GetFiles( AutoSavePhotos.PicturesFolder, "*.jpg" );
			Assert.Equal( 2, saved.Length );
			// Each saved file starts with the JPEG start-of-image marker FF D8.
			Assert.All( saved, file => Assert.Equal( new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes( file ).Take( 2 ) ) );
			// One event for the auto-save choice, one per photo saved.
			Assert.Equal( 1, GoogleAnalyticsEvents( AnalyticsEvent.AUTO_SAVE_PHOTOS_ALL ) );
			Assert.Equal( 2, GoogleAnalyticsEvents( AnalyticsEvent.PHOTO_SAVING ) );
			Assert.Empty( m_Errors );
		}

		// Left on the title, the game plays its idle video: with sound while the sound or the music is on, else the silent one
		[Fact]
		public void TheTitlePlaysTheIdleVideoAfterAWhile()
		{
			Boot();
			// Eight seconds reach the title, then 21 idle seconds start the video.
			Run( "wait 8", "wait 21" );
			Assert.Equal( new[] { "IdleVideo.mp4" }, Handheld.Recorded );

			Run( "call StartScreen StartScreenView.SettingsButtonHandler", "call SettingsScreen SettingsScreen.MusicToggled false", "call SettingsScreen SettingsScreen.SoundToggled false", "call SettingsScreen SettingsScreen.DisableSettingsScreen", "wait 21" );
			// With both sound and music off, the silent video follows.
			Assert.Equal( new[] { "IdleVideo.mp4", "IdleVideo_NoSound.mp4" }, Handheld.Recorded );
			Assert.Empty( m_Errors );
		}

		// The testers' cheats, on with the host's option: a token chosen, the characters teleport there, every level unlocks, a level loads
		[Fact]
		public void TheTestersCheatsTeleportUnlockAndLoadALevel()
		{
			BootToMap();
			// Without the cheats option, the game shows no debug GUI.
			Assert.Empty( GUI.Shown );
			// A second game is booted with the cheats option on a fresh world.
			StandIn.Reset();
			try
			{
				Host.Boot.UseCheats = true;
				BootToMap();
			}
			finally
			{
				// Turned off again even if the boot throws, so later boots run without cheats.
				Host.Boot.UseCheats = false;
			}
			Run( "gui TOKEN_2", "gui Teleport", "wait 2" );
			TokenController second = MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TOKEN_2 );
			Assert.True( Vector3.Distance( second.m_MainRespawnPoint.transform.position, Object.FindObjectOfType<OverworldCharacterManager>().GetMainCharacter().transform.position ) < 0.5f );

			Run( "gui Unlock All", "wait 4" );
			Assert.All( MapManager.Instance.GetCurrentAreaManager().m_AreaLevelInfos, level => Assert.NotEqual( LevelInfo.LevelState.LOCKED, level.m_LevelState ) );

			Run( "gui TOKEN_1", "gui LoadLevel", "wait 3" );
			Assert.IsType<CameraGameState>( GameManager.Instance.GetCurrentState() );
			Assert.Equal( "Forest_Level_01", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
			Assert.Empty( m_Errors );
		}
	}
}
