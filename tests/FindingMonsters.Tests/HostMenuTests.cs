using System.Collections.Generic;
using Achievements;
using AnalyticsModule;
using Encyclopedia;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using OverGame;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindingMonsters.Tests
{
	// The menus' pages through the host: the settings' help, policy and credits, the encyclopedia's book and its progress and
	// achievements pages, a level's help and dare list (Level_02), the result's tooltip
	public class HostMenuTests : HostTest
	{
		static string Text( string objectName, string textName )
		{
			return Text( GameObject.Find( objectName ).transform, textName );
		}

		/// <summary>
		/// The first name goes through GameObject.Find, so that object must be active. The rest
		/// goes through Transform.Find, which also reaches inactive children, so a hidden mark can
		/// be asserted off.
		/// </summary>
		static GameObject Find( string path )
		{
			string[] names = path.Split( '/' );
			return GameObject.Find( names[0] ).transform.Find( string.Join( "/", names, 1, names.Length - 1 ) ).gameObject;
		}

		void OpenSettings()
		{
			Boot();
			// The wait lets the start screen come up before its settings button is called.
			Run( "wait 5", "call StartScreen StartScreenView.SettingsButtonHandler" );
		}

		// The first level done with two cogs (saved through the game), then a new run walks the map to the second level and starts it
		void EnterSecondLevel()
		{
			BootToMap();
			// 600 points is the two cogs. SaveLevelInfos writes them to the save, so they outlive
			// the reset that follows.
			Level( "Level_01" ).m_LevelState = LevelInfo.LevelState.FINISHED;
			Level( "Level_01" ).m_Score = 600;
			MapManager.Instance.GetCurrentAreaManager().SaveLevelInfos();
			StandIn.Reset();
			// A fresh boot builds the map from the save, so the second level's path is open.
			BootToMap();
			TokenController second = MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TOKEN_2 );
			// At most 20 steps: a path that never reaches TOKEN_2 fails at the asserts below
			// instead of looping forever.
			for( int i = 0; i < 20 && MapManager.Instance.m_CurrentActiveToken != second; i++ )
			{
				Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4" );
			}
			// The play button shows only when the level can be started.
			Assert.True( second.m_InfoPopupController.transform.Find( "Button" ).gameObject.activeSelf );
			Run( "call LevelInfoPopup_TOKEN_2 LevelInfoPopupController.StartLevel", "wait 3" );
			Assert.Equal( "Forest_Level_02", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
		}

		void OpenEncyclopediaPage( string clickHandler )
		{
			// The animation clips' events are called in the order the clips would fire them: the
			// explorer's outro, the book's intro, the menu's choice, the page turn.
			Run( "call ExplorerScreen ExplorerScreen.EncyclopediaClick", "call ExplorerScreen ExplorerScreen.OutroAnimationFinished", "wait 2",
				"call Book EncyclopediaBookController.OnIntroEnd", "call Menu EncyclopediaMenuView." + clickHandler,
				"call Menu EncyclopediaMenuView.ShowSelectedScreen", "call Book EncyclopediaBookController.OnNextPage" );
		}

		[Fact]
		public void HelpOpensFromTheSettingsItsTabsChangeThePagesAndBackClosesIt()
		{
			OpenSettings();
			SettingsScreen settings = Object.FindObjectOfType<SettingsScreen>();
			Run( "call SettingsScreen SettingsScreen.HelpClick", "wait 1" );
			Assert.Equal( SettingsScreen.SettingState.Help, settings.m_CurrentState );
			Assert.Equal( "BASICS", Text( "HelpScreen", "Title" ) );
			Assert.Equal( "Find the monster and tap the shutter to take its picture.", Text( "HelpScreen", "Subtitle" ) );

			// The tab opens Movement's first image; NextImage and UpdateImage show its second. The
			// selected tab stops being clickable.
			Run( "call Tab_Movement HelpScreenTab.OnClick", "call HelpView HelpPopupView.NextImage", "call HelpView HelpPopupView.UpdateImage" );
			Assert.Equal( "MOVEMENT", Text( "HelpScreen", "Title" ) );
			Assert.Equal( "Or swipe the screen to turn the camera.", Text( "HelpScreen", "Subtitle" ) );
			Assert.Equal( "Help_Movement_2", Find( "HelpView/Card1" ).GetComponent<Image>().sprite.name );
			Assert.False( Find( "HelpScreen/Tab_Movement" ).GetComponent<Button>().interactable );
			Assert.True( Find( "HelpScreen/Tab_Basics" ).GetComponent<Button>().interactable );

			// After closing, the help has gone back to its first tab, BASICS.
			Run( "back", "call HelpScreen HelpScreenView.OutroEnded" );
			Assert.Equal( SettingsScreen.SettingState.Main, settings.m_CurrentState );
			Assert.True( settings.GetComponent<Animator>().GetBool( "HideHelp" ) );
			Assert.Equal( "BASICS", Text( "HelpScreen", "Title" ) );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ALevelWithHelpPagesShowsThemAfterItsStartPopupThenItsCountdown()
		{
			EnterSecondLevel();
			Run( "call StartPopup StartPopupView.ClosePopup" );
			// The help pages come before the countdown, which does not exist yet.
			Assert.True( GameObject.Find( "HelpPopup" ).activeInHierarchy );
			Assert.Null( GameObject.Find( "CountDownPopup" ) );
			Assert.Equal( "MOVEMENT", Text( "HelpPopup", "Title" ) );
			Assert.Equal( "Tilt your phone to look around.", Text( "HelpPopup", "Subtitle" ) );
			Button start = Find( "HelpPopup/StartButton" ).GetComponent<Button>();
			Assert.False( start.interactable );

			// the start waits for the last page
			Run( "call HelpPopup HelpPopupView.NextImage", "call HelpPopup HelpPopupView.NextImage", "call HelpPopup HelpPopupView.UpdateImage" );
			Assert.Equal( "Zoom in on the monster for a better picture.", Text( "HelpPopup", "Subtitle" ) );
			Assert.True( start.interactable );
			Assert.False( Find( "HelpPopup/NextButton" ).GetComponent<Button>().interactable );

			Run( "call HelpPopup HelpPopupView.ButtonStartHandler" );
			Assert.Null( GameObject.Find( "HelpPopup" ) );
			Assert.True( GameObject.Find( "CountDownPopup" ).activeInHierarchy );
			Assert.Empty( m_Errors );
		}

		// Help of fewer pages than the popup's cards: the start waits for its last page, not the last card
		[Fact]
		public void ALevelsHelpOfTwoPagesEnablesTheStartOnItsSecondPage()
		{
			EnterSecondLevel();
			// Dropping the third sequence leaves two pages, so one step reaches the last.
			Level( "Level_02" ).LvlDescriptor.m_TutorialSpriteSequences.RemoveAt( 2 );
			Run( "call StartPopup StartPopupView.ClosePopup" );
			Button start = Find( "HelpPopup/StartButton" ).GetComponent<Button>();
			Assert.False( start.interactable );
			Run( "call HelpPopup HelpPopupView.NextImage" );
			Assert.True( start.interactable );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ThePolicySwitchIsSavedWhenTheSettingsCloseAndTurnsAnalyticsOff()
		{
			OpenSettings();
			List<string> logged = new List<string>();
			// The opened link shows up as a log line. The callback is removed before the asserts,
			// so later logs stay out of the list.
			Application.LogCallback log = ( condition, stackTrace, type ) => logged.Add( condition );
			Application.logMessageReceived += log;
			Run( "call SettingsScreen SettingsScreen.PolicyClick", "click PolicyToggle", "call SettingsScreen SettingsScreen.SendToPrivacyPolicy", "back", "back",
				"call SettingsScreen SettingsScreen.DisableSettingsScreen" );
			Application.logMessageReceived -= log;
			Assert.Contains( "Application.OpenURL: " + Host.Boot.PrivacyPolicyURL, logged );
			// The default 1 makes a missing key fail; 0 means the switch was saved off.
			Assert.Equal( 0, SaveManager.Instance.LoadInt( "PolicySetting", 1, SaveManager.SaveType.GLOBAL ) );
			Assert.False( Analytics.Instance.IsAnalyticsEnable );

			// With analytics off, reopening the settings records no hit.
			int sent = GoogleAnalyticsV3.Recorded.Count;
			Run( "call StartScreen StartScreenView.SettingsButtonHandler" );
			Assert.Equal( sent, GoogleAnalyticsV3.Recorded.Count );
			Assert.False( Find( "Policy/PolicyToggle" ).GetComponent<CustomToggle>().isOn );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheCreditsListTheCompaniesWithTheirRolesAndNames()
		{
			OpenSettings();
			Run( "call SettingsScreen SettingsScreen.CreditsClick", "call SettingsScreen SettingsScreen.ShowCredits" );
			// The company comes first, then each role with its name, every block ended by a blank
			// line.
			Assert.Equal( "Lanrevio\n\nGame design\nFinding Monsters team\n\nProgramming\nFinding Monsters team\n\nArt\nFinding Monsters team\n\n",
				Text( "Credits", "m_CreditsText" ) );
			Run( "back" );
			Assert.Equal( SettingsScreen.SettingState.Main, Object.FindObjectOfType<SettingsScreen>().m_CurrentState );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheBooksClipEventsShowTheContentTurnThePagesAndCloseTheEncyclopedia()
		{
			BootToMap();
			OpenEncyclopediaPage( "LoreClickHandler" );
			Assert.True( GameObject.Find( "Lore" ).activeInHierarchy );
			Run( "call Lore LoreScreenView.OpenMenu", "call Book EncyclopediaBookController.OnPreviousPage" );
			Assert.True( GameObject.Find( "Menu" ).activeInHierarchy );

			Run( "back", "call Menu EncyclopediaMenuView.OutroMenuAnimationFinished", "call Book EncyclopediaBookController.OnOutroEnd", "wait 2" );
			Assert.True( Object.FindObjectOfType<ExplorerScreen>().gameObject.activeSelf );
			Assert.Null( GameObject.Find( "Menu" ) );
			Assert.False( GameManager.Instance.IsPaused );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheResultsTooltipShowsItsPlainTextItsChecksAndAnInvalidPhotosDescription()
		{
			StartFirstLevel();
			ShutterClick();
			ShutterClick();
			// The wait lets the result screen come up. The two flags set the Selfie and Fireworks
			// check marks, in that order.
			Run( "wait 8", "call ScoreScreenTooltip ScoreScreenTooltipView.ShowCheckList Bonus true false" );
			Animator animator = GameObject.Find( "ScoreScreenTooltip" ).GetComponent<Animator>();
			Assert.True( animator.GetBool( "ShowTooltip" ) );
			Assert.Equal( "BONUS", Text( "ScoreScreenTooltip", "Title" ) );
			Assert.True( Find( "ScoreScreenTooltip/CheckList/Selfie/CheckMark" ).activeSelf );
			Assert.False( Find( "ScoreScreenTooltip/CheckList/Fireworks/CheckMark" ).activeSelf );
			Assert.False( Find( "ScoreScreenTooltip/PlainText" ).activeSelf );

			// Plain text replaces the check list.
			Run( "call ScoreScreenTooltip ScoreScreenTooltipView.ShowPlainText Pose Rare" );
			Assert.Equal( "Rare", Text( "ScoreScreenTooltip", "Text" ) );
			Assert.False( Find( "ScoreScreenTooltip/CheckList" ).activeSelf );
			// The invalid-photo description has no close button.
			Run( "call ScoreScreenTooltip ScoreScreenTooltipView.ShowInvalidPhotoDescription Invalid Blurry" );
			Assert.Equal( "INVALID", Text( "ScoreScreenTooltip", "Title" ) );
			Assert.False( Find( "ScoreScreenTooltip/CloseButton" ).activeSelf );
			Run( "call ScoreScreen ScoreScreenView.CloseTooltip" );
			Assert.True( animator.GetBool( "HideTooltip" ) );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ALevelsDareListShowsInThePauseItsDoneDaresOnTheResultAndItsCompletionIsSavedAndNotified()
		{
			EnterSecondLevel();
			// The start popup, the help and the countdown are passed, then back pauses the game.
			Run( "call StartPopup StartPopupView.ClosePopup", "call HelpPopup HelpPopupView.ButtonStartHandler", "call CountDownPopup CountDownController.CountDownEnded", "wait 1", "back" );
			Assert.True( GameManager.Instance.IsPaused );
			Assert.Equal( "Take a picture worth 100 points", Find( "PanelPause/PauseDareList/Dare2/Description" ).GetComponent<Text>().text );
			Assert.False( Find( "PanelPause/PauseDareList/Dare1/CheckMark" ).activeSelf );
			Run( "call PanelPause PauseScreenView.ResumeGame", "call PanelPause PauseScreenView.OnInGameExitAnimationEnd" );

			List<string> notified = new List<string>();
			// This collects the titles of the achievements shown, to check that the completed dare
			// list is notified.
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION, e => notified.Add( ( (UIEventAchievementNotification)e ).achievement.m_Title ) );
			ShutterClick();
			ShutterClick();
			Run( "wait 8" );
			Assert.IsType<CameraResultGameState>( GameManager.Instance.GetCurrentState() );
			Assert.Contains( "Achievement_Daredevil_title", notified );
			Assert.Equal( 1, SaveManager.Instance.LoadInt( "DareListAchievementCompleteDare_two_pictures", 0 ) );

			// the first continue shows the dares done, the second goes back to the map
			Run( "call EndGameScreen EndGameScreen.ContinueButtonHandler" );
			// Dare3 is the both-films dare that the two shots completed.
			Assert.True( Find( "ScoreDareList/Dare3/CheckMark" ).activeSelf );
			Assert.Equal( "Use up both films", Find( "ScoreDareList/Dare3/Description" ).GetComponent<Text>().text );
			Run( "call EndGameScreen EndGameScreen.ContinueButtonHandler", "wait 4" );
			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );

			// kept for the next run: the level's fourth cog
			StandIn.Reset();
			// A fresh boot from the save must still see the dare list done and the level's cogs.
			BootToMap();
			Assert.True( Level( "Level_02" ).m_DareListManager.m_DareListCompleted );
			Assert.Equal( 3, Level( "Level_02" ).CheckCogsOnLevel() );
			Assert.Empty( m_Errors );
		}

		// The pause's star bar: each star's mark at its share of the bar, a score between two stars fills by its progress from one to the next
		[Fact]
		public void ThePausesStarBarFillsByTheProgressPastTheLastStarReached()
		{
			StartFirstLevel();
			Run( "back" );
			Image fill = Find( "PanelPause/m_ProgressFill" ).GetComponent<Image>();
			// The star marks for 200, 500 and 800 sit at 0.22, 0.53 and 1. A score of 350 is
			// halfway from 200 to 500, so the fill is 0.22 + 0.31 / 2 = 0.375.
			Run( "call PanelPause PauseScreenView.PopulateScore 200 500 800 350 Grasslands" );
			Assert.Equal( 0.22f + 0.31f / 2f, fill.fillAmount, 3 );
			// 650 is halfway from 500 to 800: 0.53 + 0.47 / 2 = 0.765.
			Run( "call PanelPause PauseScreenView.PopulateScore 200 500 800 650 Grasslands" );
			Assert.Equal( 0.53f + 0.47f / 2f, fill.fillAmount, 3 );
			Assert.Empty( m_Errors );
		}

		// A photo of nothing is no picture of the Yeti; a dare left unfinished (both films) starts again on the level's next visit
		[Fact]
		public void APhotoOfNothingLeavesTheYetiDareUndoneAndAnUnfinishedDareStartsAgainOnTheNextVisit()
		{
			EnterSecondLevel();
			StartRound();
			// The camera is turned away from the Yeti, so the shot frames nothing.
			Run( "gyro 180 0", "wait 1" );
			ShutterClick();
			List<DareListController> dares = Level( "Level_02" ).m_DareListManager.m_DareListControllers;
			// dares[0] is the Yeti picture, still undone. dares[2] counts films used: 1 of 2.
			Assert.False( dares[0].m_Complete );
			Assert.Equal( 1, dares[2].m_CurrentProgress );
			// With one film left unused, the result waits for the round to end.
			Until( () => GameManager.Instance.GetCurrentState() is CameraResultGameState, 70f );
			// The first continue shows the dares, the second goes back to the map.
			Run( "call EndGameScreen EndGameScreen.ContinueButtonHandler", "call EndGameScreen EndGameScreen.ContinueButtonHandler", "wait 4" );
			Assert.Equal( 0, SaveManager.Instance.LoadInt( "DareListAchievementCompleteDare_one_picture", 0 ) );

			Run( "call LevelInfoPopup_TOKEN_2 LevelInfoPopupController.StartLevel", "wait 3" );
			StartRound();
			ShutterClick();
			// Progress is 1 again after one shot, not 2: the dare restarted from zero.
			Assert.Equal( 1, dares[2].m_CurrentProgress );
			Assert.False( dares[2].m_Complete );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheProgressPageListsTheLevelsAndALevelsPopupShowsItsBestScoreAndFastTravelsToIt()
		{
			BootToMap();
			// The score is set in memory only; the progress page reads it from there.
			Level( "Level_01" ).m_Score = 600;
			OpenEncyclopediaPage( "ProgressClickHandler" );
			Assert.Equal( "Sleepy hill", Text( "Progress_Level_01", "m_LevelName" ) );
			Assert.Equal( "600", Text( "Progress_Level_01", "m_BestScore" ) );
			// 600 points fills the second cog but not the third.
			Assert.True( Find( "Progress_Level_01/Cog2" ).GetComponent<Image>().enabled );
			Assert.False( Find( "Progress_Level_01/Cog3" ).GetComponent<Image>().enabled );
			Assert.Equal( "Windy meadow", Text( "Progress_Level_02", "m_LevelName" ) );
			Assert.Equal( "Mask level", Text( "Progress_Level_Mask", "m_LevelName" ) );
			// No way-out level is listed.
			Assert.DoesNotContain( UnityEngine.Object.FindObjectsOfType<ProgressScreenItemView>(), item => ProgressScreenView.IsWayOut( item.m_LevelInfo.LvlDescriptor ) );

			Run( "call Progress_Level_01 ProgressScreenItemView.Click" );
			Assert.Equal( "Sleepy hill", Text( "PopupMonsterScreen", "m_MonsterLevel" ) );
			Assert.Equal( "600", Text( "PopupMonsterScreen", "Score" ) );

			Run( "call PopupMonsterScreen PopupMonsterScreen.FastTravel", "wait 2" );
			TokenController first = MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TOKEN_1 );
			Assert.Same( first, MapManager.Instance.m_CurrentActiveToken );
			Assert.True( Vector3.Distance( first.m_MainRespawnPoint.transform.position, OverworldCharacterManager.instance.GetMainCharacter().transform.position ) < 0.5f );
			Assert.False( GameManager.Instance.IsPaused );
			Assert.Empty( m_Errors );
		}

		// A locked level, in this area or the next, is not fast travelled to: the kids stay on their token, in their area
		[Fact]
		public void FastTravelToALockedLevelLeavesTheKidsWhereTheyAre()
		{
			BootToMap();
			TokenController token = MapManager.Instance.m_CurrentActiveToken;
			foreach( string locked in new[] { "Progress_Level_10", "Progress_Level_01#1" } )
			{
				// The page is opened again on each pass, since the click and fast travel leave it.
				OpenEncyclopediaPage( "ProgressClickHandler" );
				Run( "call " + locked + " ProgressScreenItemView.Click", "call PopupMonsterScreen PopupMonsterScreen.FastTravel", "wait 4" );
				Assert.Same( token, MapManager.Instance.m_CurrentActiveToken );
				Assert.Equal( "Forest_Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
				Assert.Equal( "FOREST", SaveManager.Instance.LoadString( SaveTokensMap.CURRENT_MAP_SELECTED, "FOREST", SaveManager.SaveType.SLOT ) );
			}
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheAchievementsPageShowsEachAchievementsProgressAndWhetherItIsDone()
		{
			BootToMap();
			// Two pictures reach the target of two, so the achievement is done.
			AchievementsManager.Instance.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );
			AchievementsManager.Instance.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );
			OpenEncyclopediaPage( "AchievementsClickHandler" );
			Assert.Equal( "Shutterbug", Text( "Achievement_Achievement_TakePictures", "m_Title" ) );
			Assert.Equal( "2/2", Text( "Achievement_Achievement_TakePictures", "m_Progress" ) );
			Assert.True( Find( "Achievement_Achievement_TakePictures/m_CompleteMark" ).activeSelf );
			Assert.Equal( "0/1", Text( "Achievement_Achievement_CompleteDareList", "m_Progress" ) );
			Assert.False( Find( "Achievement_Achievement_CompleteDareList/m_CompleteMark" ).activeSelf );
			Assert.Empty( m_Errors );
		}
	}
}
