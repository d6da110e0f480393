using System;
using System.Collections.Generic;
using System.IO;
using Audio;
using FindingMonstersSaveManager;
using Host;
using OverGame;
using UISystem.Screens;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The game booted by the host (Host.Boot) and played with the host's commands, as `dotnet run --project examples/Host` does
	public class HostTests : EngineTest, IDisposable
	{
		private readonly StringWriter m_Output = new StringWriter();
		private readonly List<string> m_Errors = new List<string>();
		private Commands m_Commands;

		public HostTests()
		{
			// Subscribed before Boot, so what the boot logs is in the output and its errors count.
			Application.logMessageReceived += OnLog;
			Boot();
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
		}

		// the game's Debug.Log, in the output as on the host's console
		private void OnLog( string condition, string stackTrace, LogType type )
		{
			// Every log line goes to the output whatever its type, so Play's checks read it too.
			m_Output.WriteLine( condition );
			if( type == LogType.Exception || type == LogType.Error )
			{
				m_Errors.Add( condition + "\n" + stackTrace );
			}
		}

		// A new run of the host on the same save folder
		private void Boot()
		{
			StandIn.Reset();
			// Cleared so the new run's output holds only its own lines; m_Errors is kept.
			m_Output.GetStringBuilder().Clear();
			Host.Boot.Create();
			m_Commands = new Commands( m_Output );
			m_Commands.Frames( 1 );
		}

		private string Play( params string[] lines )
		{
			// The output's length now, so Play returns only what these lines reported.
			int start = m_Output.GetStringBuilder().Length;
			foreach( string line in lines )
			{
				// Run returns false once the game quits; every step here is expected to keep it
				// running.
				Assert.True( m_Commands.Run( line ), "the game quit at: " + line );
			}
			// m_Errors holds every error since the constructor, so one logged error fails this and
			// each later Play of the test.
			Assert.True( m_Errors.Count == 0, string.Join( "\n", m_Errors ) );
			string output = m_Output.ToString().Substring( start );
			// "? " starts the report of a command the host could not run. Any such line fails the
			// step, as does a game log line holding it.
			Assert.DoesNotContain( "? ", output );
			return output;
		}

		// The screen of that type UIManager holds, shown or hidden
		private static T Screen<T>() where T : Component
		{
			// Includes inactive children, so null means the screen is not loaded at all.
			return UISystem.UIManager.Instance.GetComponentInChildren<T>( true );
		}

		private const string ToSlots = "call StartScreen StartScreenView.StartHandler";

		private const string Shoot = "call CameraModeScreen CameraModeScreen.ShutterClick";

		// A new game in slot 0: the intro skipped, then the tutorial played (tap the Yeti, let it wake, one photo, then the
		// three films of the simulated game) to the map, where the whoopsie mask's popup (no requirement) is closed
		private void PlayTheIntroAndTheTutorial()
		{
			Play( "wait 5", ToSlots, ToSlots, "call Slot0 SlotSelectionItemView.SlotClick", "call CharSelectScreen CharSelectScreen.StartExploringGame",
				"wait 1", "key Space", "key Space", "wait 5", "tap 640 360", "wait 8",
				Shoot, "wait 2", Shoot, "wait 2", Shoot, "wait 2", Shoot, "wait 7",
				"call MaskPopup MaskPopupView.CloseClicked", "call MaskPopup MaskPopupView.ClosePopup" );
			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );
		}

		// The next run: slot 0 continued
		private string ToTheMap()
		{
			PlayTheIntroAndTheTutorial();
			Boot();
			string output = Play( "wait 5", ToSlots, ToSlots, "call Slot0 SlotSelectionItemView.SlotClick", "wait 3" );
			AssertInOrder( output, "[screen] LoadingScreenView", "[state] ExplorerGameState", "[scene] Forest_Map", "[screen] ExplorerScreen" );
			return output;
		}

		[Fact]
		public void StartShowsTheLogoThenTheLoadingScreenThenTheTitleEachAfterTwoSecondsWithTheMenuMusic()
		{
			// The boot's frame already reported the logo's state and screen, so the output before
			// Play is taken too. At 1.9 s the logo's two seconds are not over.
			string output = m_Output.ToString() + Play( "wait 1.9" );
			Assert.IsType<LogoGameState>( GameManager.Instance.GetCurrentState() );
			Assert.True( Playing( "event:/Music/theme_music" ) );
			Assert.Contains( "Init " + ThirdPartyServices.CRITTERCISM_APP_ID, CrittercismAndroid.Recorded );
			LogoScreen logo = Screen<LogoScreen>();
			Assert.True( logo.gameObject.activeSelf );
			output += Play( "wait 0.2" );
			Assert.IsType<SplashGameState>( GameManager.Instance.GetCurrentState() );
			Assert.False( logo.gameObject.activeSelf );
			Assert.True( Screen<LoadingScreenView>().gameObject.activeSelf );
			// 3.9 s in all: still short of the splash's two seconds, which end at 4.1.
			output += Play( "wait 1.8" );
			Assert.IsType<SplashGameState>( GameManager.Instance.GetCurrentState() );
			output += Play( "wait 0.2" );
			// the screen shown last is hidden, the one before it unloaded
			Assert.False( Screen<LoadingScreenView>().gameObject.activeSelf );
			Assert.Null( Screen<LogoScreen>() );

			// The theme music is reported again when the title shows.
			AssertInOrder( output, "[state] LogoGameState", "[screen] LogoScreen", "[music] event:/Music/theme_music",
				"[state] SplashGameState", "[screen] LoadingScreenView",
				"[state] MainMenuGameState", "[screen] StartScreen", "[music] event:/Music/theme_music" );
			Assert.True( AudioManager.Instance.MusicIsOn );
		}

		[Fact]
		public void ANewGameGoesToCharacterSelectThenTheIntroCutsceneWhoseOverlaySkipsToTheTutorial()
		{
			string output = Play( "wait 5", ToSlots, ToSlots, "call Slot0 SlotSelectionItemView.SlotClick",
				"call CharSelectScreen CharSelectScreen.SelectGirl", "call CharSelectScreen CharSelectScreen.StartExploringGame", "wait 1" );
			AssertInOrder( output, "[screen] CharSelectScreen", "[state] CutsceneState", "[scene] Cutscene_Intro", "[screen] CutsceneOverlayScreen" );
			// the scene's load keeps the boot scene's objects
			Assert.True( AudioManager.Instance != null && SaveManager.Instance != null && Encyclopedia.EncyclopediaNotificationManager.Instance != null );
			Assert.NotNull( GameObject.Find( "FMOD_StudioSystem" ) );
			Assert.True( SaveManager.Instance.IsSlotUsed( 0 ) );
			// SelectGirl saves 1 under "CharacterSelected" in slot 0; the default read is 0.
			Assert.Equal( 1, SaveManager.Instance.LoadInt( "CharacterSelected", 0, SaveManager.SaveType.SLOT, 0 ) );

			// the first key shows the skip overlay, the second skips
			Assert.DoesNotContain( "[state]", Play( "key Space", "wait 1" ) );
			output = Play( "key Space", "wait 3" );
			AssertInOrder( output, "SkippedCinematic-Cutscene_Intro", "[state] CameraGameState", "[scene] Forest_Level_Tutorial", "[screen] CameraModeScreen" );
		}

		[Fact]
		public void BackOnCharacterSelectGivesTheSlotBackAndAContinueBeforeTheTutorialReplaysTheIntro()
		{
			Play( "wait 5", ToSlots, ToSlots, "call Slot1 SlotSelectionItemView.SlotClick" );
			Assert.True( SaveManager.Instance.IsSlotUsed( 1 ) );
			AssertInOrder( Play( "back" ), "[state] MainMenuGameState", "[screen] StartScreen" );
			Assert.False( SaveManager.Instance.IsSlotUsed( 1 ) );

			// The slot is used but the tutorial is never reached, so the next run's continue goes
			// to the intro again.
			Play( ToSlots, ToSlots, "call Slot1 SlotSelectionItemView.SlotClick", "call CharSelectScreen CharSelectScreen.StartExploringGame", "wait 1" );
			Boot();
			string output = Play( "wait 5", ToSlots, ToSlots, "call Slot1 SlotSelectionItemView.SlotClick", "wait 2" );
			AssertInOrder( output, "[screen] LoadingScreenView", "[state] CutsceneState", "[scene] Cutscene_Intro", "[screen] CutsceneOverlayScreen" );
		}

		// A mistyped number or key name is reported as a command the host could not run, and the host reads on
		[Fact]
		public void AMistypedNumberOrKeyIsReportedAndTheHostReadsOn()
		{
			int start = m_Output.GetStringBuilder().Length;
			foreach( string line in new[] { "wait x", "tap 640 y", "key Spce" } )
			{
				// Run stays true for each line: the host reports the mistake and goes on.
				Assert.True( m_Commands.Run( line ) );
			}
			AssertInOrder( m_Output.ToString().Substring( start ), "? 'x' is no number", "? 'y' is no number", "? no key Spce" );
			Assert.Contains( "[screen] StartScreen", Play( "wait 5" ) );
		}

		// A screen event UIManager has no screen for (the ending screen) leaves the title as it was, and the next screen comes as ever
		[Fact]
		public void AScreenWithoutItsPrefabLeavesTheShownScreenAsItWas()
		{
			Play( "wait 5" );
			// Dispatched straight on the UI channel, with no screen prefab behind it.
			Messaging.MessagingManager.Instance.DispatchEvent( Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UIEvent.SHOW_ENDING_SCREEN );
			Assert.True( Screen<StartScreen>().gameObject.activeSelf );
			Assert.Contains( "[screen] CharSelectScreen", Play( ToSlots, ToSlots, "call Slot0 SlotSelectionItemView.SlotClick" ) );
		}

		[Fact]
		public void ContinuingAUsedSlotGoesToTheMapAndDeletingASlotClearsIt()
		{
			ToTheMap();
			Assert.Equal( 0, SaveManager.Instance.mSelectedSlot );
			// the map's state asked again for the loading screen the slot's continue showed: it stayed as it was, the one screen behind the map
			Assert.False( Screen<LoadingScreenView>().gameObject.activeSelf );
			Assert.Null( Screen<StartScreen>() );

			Play( "call ExplorerScreen ExplorerScreen.QuitGameClick", "wait 1", ToSlots, ToSlots, "show Slot0" );
			Assert.True( SaveManager.Instance.IsSlotUsed( 0 ) );
			Assert.True( GameObject.Find( "Slot0" ).transform.Find( "ContinueContent" ).gameObject.activeSelf );

			Play( "call SlotSelectionScreen SlotSelectionScreenView.DeleteSlot 0", "call SlotSelectionScreen SlotSelectionScreenView.ConfirmDeletion" );
			Assert.False( SaveManager.Instance.IsSlotUsed( 0 ) );
			Assert.True( GameObject.Find( "Slot0" ).transform.Find( "NewGameContent" ).gameObject.activeSelf );

			// the slot now starts a new game
			string output = Play( "call Slot0 SlotSelectionItemView.SlotClick" );
			Assert.Contains( "[screen] CharSelectScreen", output );
		}

		[Fact]
		public void SettingsSwitchesAreSavedForTheNextRunAndTheLanguageChangesTheTexts()
		{
			// the switches as the prefab's toggles call them: the audio goes silent, the switches show it; saved when the screen closes
			Play( "wait 5", "call StartScreen StartScreenView.SettingsButtonHandler", "call SettingsScreen SettingsScreen.SelectNextCameraControl",
				"call SettingsScreen SettingsScreen.SoundToggled false", "call SettingsScreen SettingsScreen.MusicToggled false" );
			SettingsScreen settings = UnityEngine.Object.FindObjectOfType<SettingsScreen>();
			// Both toggles read off after the calls, as the prefab's would show.
			Assert.False( settings.m_SoundToggle.isOn || settings.m_MusicToggle.isOn );
			Assert.False( AudioManager.Instance.SfxIsOn );
			Assert.False( AudioManager.Instance.MusicIsOn );
			Assert.False( Playing( "event:/Music/theme_music" ) );
			// SelectNextCameraControl switched the camera to Gyroscope, shown in English.
			Assert.Contains( "Gyroscope", Play( "show SettingsScreen" ) );

			// The next language changes the camera text; the previous one brings English back,
			// which is what the next run loads.
			Assert.Contains( "m_SelectedCameraText: Giroscópio", Play( "call SettingsScreen SettingsScreen.LanguageClick", "call LanguageSelection LanguageSelectionPopup.NextLanguage", "show SettingsScreen" ) );
			Assert.Contains( "m_SelectedCameraText: Gyroscope", Play( "call LanguageSelection LanguageSelectionPopup.PrevLanguage", "back", "show SettingsScreen" ) );
			Play( "back", "call SettingsScreen SettingsScreen.DisableSettingsScreen" );

			// the next run is silent until the music is switched on again
			Boot();
			Play( "wait 5" );
			Assert.False( AudioManager.Instance.SfxIsOn );
			Assert.False( AudioManager.Instance.MusicIsOn );
			Assert.False( Playing( "event:/Music/theme_music" ) );
			AudioManager.Instance.PlaySfx( AudioFMODEvents.SFX.MAIN_CLICK );
			// With sound off, PlaySfx leaves no live instance of the click.
			Assert.DoesNotContain( FMOD.Studio.EventInstance.Live, e => e.Path == "event:/SFX/main_click" );
			// The default -1 stands for no saved value, so GYRO can only come from the save.
			Assert.Equal( (int)SettingsScreen.CameraControl.GYRO, SaveManager.Instance.LoadInt( "CameraSetting", -1, SaveManager.SaveType.GLOBAL ) );
			Assert.Equal( "English", FMLocalizationManager.Instance.m_CurrentLanguage );
			Play( "call StartScreen StartScreenView.SettingsButtonHandler", "call SettingsScreen SettingsScreen.MusicToggled true" );
			Assert.True( Playing( "event:/Music/theme_music" ) );
		}

		[Fact]
		public void TheEncyclopediaOpensAndCompletesItsAchievementALoreItemIsReadAndAMaskEquipped()
		{
			ToTheMap();
			Play( "call ExplorerScreen ExplorerScreen.EncyclopediaClick", "call ExplorerScreen ExplorerScreen.OutroAnimationFinished", "wait 2",
				"call EncyclopediaScreen EncyclopediaScreen.ShowContent", "call Menu EncyclopediaMenuView.IntroMenuAnimationFinished" );
			// The encyclopedia pauses the game; the notification below waits for that pause to
			// end.
			Assert.True( GameManager.Instance.IsPaused );

			string lore = Play( "call Menu EncyclopediaMenuView.LoreClickHandler", "call Menu EncyclopediaMenuView.ShowSelectedScreen", "call EncyclopediaScreen EncyclopediaScreen.OnNextPage",
				"call LoreListCategory LoreListCategory.Click", "call LoreListItem#0 LoreListItem.Click", "call Lore LoreScreenView.Populate", "show Lore" );
			Assert.Contains( "m_titleText: THE GRASSLANDS", lore );
			Assert.Contains( "m_descriptionText: Green hills where the Yeti naps in the sun.", lore );

			Play( "call Lore LoreScreenView.OpenMenu", "call EncyclopediaScreen EncyclopediaScreen.OnPreviousPage",
				"call Menu EncyclopediaMenuView.ItemsClickHandler", "call Menu EncyclopediaMenuView.ShowSelectedScreen", "call EncyclopediaScreen EncyclopediaScreen.OnNextPage",
				"call Masks MasksScreenView.SelectItem MaskItem0" );
			Assert.Equal( MaskUnlockableDescriptor.MaskType.WHOOPSIE, MaskManager.Instance.CurrentMask.m_MaskUnlockableDescriptor.m_MaskType );

			// the notification waits for the game to run again: it shows once the book is closed
			string output = Play( "call Masks MasksScreenView.OpenMenu", "call EncyclopediaScreen EncyclopediaScreen.OnPreviousPage", "back",
				"call Menu EncyclopediaMenuView.OutroMenuAnimationFinished", "call EncyclopediaScreen EncyclopediaScreen.BookOutroMove", "wait 2" );
			AssertInOrder( output, "[screen] ExplorerScreen", "[overlay] AchievementsNotificationView: \"Bookworm\" \"Open the encyclopedia\"" );
			Assert.False( GameManager.Instance.IsPaused );
			// No save type is passed, so LoadInt's default one is read.
			Assert.Equal( 1, SaveManager.Instance.LoadInt( "AchievementCompleteAchievement_Bookworm_title", 0 ) );

			// saved with the slot: the next run loads it equipped
			Boot();
			Play( "wait 5", ToSlots, ToSlots, "call Slot0 SlotSelectionItemView.SlotClick", "wait 3" );
			Assert.Equal( MaskUnlockableDescriptor.MaskType.WHOOPSIE, MaskManager.Instance.CurrentMask.m_MaskUnlockableDescriptor.m_MaskType );
		}

		[Fact]
		public void TheBackKeyPausesALevelAndItsPauseQuitsToTheTitle()
		{
			Play( "wait 5", ToSlots, ToSlots, "call Slot0 SlotSelectionItemView.SlotClick", "call CharSelectScreen CharSelectScreen.StartExploringGame",
				"wait 1", "key Space", "key Space", "wait 3" );
			Assert.IsType<CameraGameState>( GameManager.Instance.GetCurrentState() );
			// Play time saved before the pause, to compare after the quit.
			TimeSpan before = SaveManager.Instance.PeekTimePlayed( 0 );

			Assert.Contains( "[pause] on", Play( "back" ) );
			Assert.True( GameObject.Find( "PanelPause" ).activeInHierarchy );
			// The pause stops game time: timeScale is 0 while it shows and 1 once it ends.
			Assert.Equal( 0f, Time.timeScale );

			// the pause's switches save at once
			Play( "call PanelPause PauseScreenView.SoundToggled false", "call PanelPause PauseScreenView.MusicToggled false" );
			Assert.False( AudioManager.Instance.SfxIsOn || AudioManager.Instance.MusicIsOn );
			Assert.Equal( 0, SaveManager.Instance.LoadInt( "SoundSetting", -1, SaveManager.SaveType.GLOBAL ) );
			Assert.Equal( 0, SaveManager.Instance.LoadInt( "MusicSetting", -1, SaveManager.SaveType.GLOBAL ) );
			Assert.Contains( "[pause] off", Play( "back", "call PanelPause PauseScreenView.OnInGameExitAnimationEnd" ) );
			Assert.Null( GameObject.Find( "PanelPause" ) );
			Assert.Equal( 1f, Time.timeScale );

			// quit to the title, which saves the level's play time; the music switched off, the title's music is not heard
			string output = Play( "wait 5", "back", "call CameraModeScreen CameraModeScreen.QuitGameClick", "wait 1" );
			AssertInOrder( output, "[pause] on", "[state] MainMenuGameState", "[pause] off", "[screen] StartScreen" );
			Assert.DoesNotContain( "[music] event:/Music/theme_music", output );
			Assert.True( SaveManager.Instance.PeekTimePlayed( 0 ) >= before + TimeSpan.FromSeconds( 5 ) );
		}

		[Fact]
		public void TheBackKeyPausesTheMapResumesItAndTheTitleAsksBeforeQuitting()
		{
			ToTheMap();
			Assert.Contains( "[pause] on", Play( "back" ) );
			Assert.True( GameManager.Instance.IsPaused );
			Assert.True( GameObject.Find( "CanvasPause" ).activeInHierarchy );

			// the settings closed by their own button leave the back key to the pause: back again plays the pause's outro, whose end resumes
			Play( "call ExplorerScreen ExplorerScreen.SettingsClick", "call SettingsScreen SettingsScreen.BackClick", "call SettingsScreen SettingsScreen.DisableSettingsScreen", "back" );
			Assert.True( GameObject.Find( "CanvasPause" ).GetComponent<Animator>().GetBool( "PlayOutro" ) );
			Assert.Contains( "[pause] off", Play( "call CanvasPause PauseScreenView.OnExitAnimationEnd" ) );
			Assert.Null( GameObject.Find( "CanvasPause" ) );

			string output = Play( "back", "call ExplorerScreen ExplorerScreen.QuitGameClick", "wait 1" );
			AssertInOrder( output, "[pause] on", "[state] MainMenuGameState", "[pause] off", "[screen] StartScreen", "[music] event:/Music/theme_music" );

			Play( "back" );
			// Back on the title shows its quit notification instead of quitting.
			Assert.True( UnityEngine.Object.FindObjectOfType<StartScreenView>().m_NotificationShown );
			// Run returns false once the game quits.
			Assert.False( m_Commands.Run( "call TitleScreen TitleScreenView.QuitGame" ) );
		}
	}
}
