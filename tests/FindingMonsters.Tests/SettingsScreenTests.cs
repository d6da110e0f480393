using System;
using System.Collections.Generic;
using Audio;
using FindingMonstersSaveManager;
using FMLocalizationManages;
using OverGame;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindingMonsters.Tests
{
	public class SettingsScreenTests : EngineTest, IDisposable
	{
		readonly LoggedErrors m_Log = new LoggedErrors();

		public void Dispose()
		{
			m_Log.Dispose();
		}

		static T Child<T>( GameObject parent, string name ) where T : Component
		{
			GameObject go = new GameObject( name );
			go.transform.SetParent( parent.transform, false );
			return go.AddComponent<T>();
		}

		static CustomToggle Switch( GameObject parent, string name )
		{
			CustomToggle toggle = Child<CustomToggle>( parent, name );
			StandIn.SetField( toggle, "m_Animator", toggle.gameObject.AddComponent<Animator>() );
			return toggle;
		}

		// The boot scene's managers the settings screen talks to
		static void BuildManagers()
		{
			StandIn.Build( () =>
			{
				new GameObject( "SaveManager" ).AddComponent<SaveManager>();
				new GameObject( "FMLocalizationManager" ).AddComponent<FMLocalizationManager>();
				new GameObject( "Analytics" ).AddComponent<AnalyticsModule.Analytics>();
				// Only for the audio's call flag: the game's states are not part of these tests
				new GameObject( "GameManager" ).AddComponent<GameManager>().enabled = false;
				AudioManager audio = new GameObject( "AudioManager" ).AddComponent<AudioManager>();
				StandIn.SetField( audio, "m_BackgroundMusicDescriptor", Resources.Load<AudioListDescriptor>( "Audio/BackgroundMusicDescriptor" ) );
				StandIn.SetField( audio, "m_SfxAudioDescriptor", Resources.Load<AudioListDescriptor>( "Audio/SfxAudioDescriptor" ) );
				StandIn.SetField( audio, "m_AmbienceAudioDescriptor", Resources.Load<AudioListDescriptor>( "Audio/AmbienceAudioDescriptor" ) );
				StandIn.SetField( audio, "m_SnapshotAudioDescriptor", Resources.Load<AudioListDescriptor>( "Audio/SnapshotAudioDescriptor" ) );
			} );
		}

		// The settings screen as its prefab holds it, its switches wired to it (toggled counts the calls they make to it);
		// then Init, as the start screen does when it creates it
		static SettingsScreen BuildSettingsScreen( List<string> toggled )
		{
			SettingsScreen settings = null;
			StandIn.Build( () =>
			{
				GameObject go = new GameObject( "SettingsScreen" );
				go.AddComponent<Animator>();
				settings = go.AddComponent<SettingsScreen>();
				settings.m_SoundToggle = Switch( go, "SoundToggle" );
				settings.m_MusicToggle = Switch( go, "MusicToggle" );
				settings.m_SoundToggle.onValueChanged.AddListener( settings.SoundToggled );
				settings.m_MusicToggle.onValueChanged.AddListener( settings.MusicToggled );
				settings.m_SoundToggle.onValueChanged.AddListener( on => toggled.Add( "sound " + on ) );
				settings.m_MusicToggle.onValueChanged.AddListener( on => toggled.Add( "music " + on ) );
				settings.m_SelectedCameraText = Child<Text>( go, "CameraText" );
				settings.m_SelectedSavePhotosText = Child<Text>( go, "SavePhotosText" );
				settings.m_CameraControlText = new[] { "Settings_Gyro", "Settings_Swipe", "Settings_Both" };
				settings.m_AutoSaveText = new[] { "Settings_All", "Settings_Best", "Settings_None" };
				CreditsScreenView credits = Child<CreditsScreenView>( go, "Credits" );
				StandIn.SetField( credits, "m_CompaniesList", new EndingCreditsScreenView.Company[0] );
				StandIn.SetField( credits, "m_CreditsText", Child<Text>( credits.gameObject, "CreditsText" ) );
				StandIn.SetField( credits, "m_Content", Child<RectTransform>( credits.gameObject, "Content" ) );
				StandIn.SetField( settings, "m_CreditsScreen", credits );
			} );

			settings.Init();
			settings.gameObject.SetActive( false );
			return settings;
		}

		static int Saved( string setting )
		{
			return SaveManager.Instance.LoadInt( setting, -1, SaveManager.SaveType.GLOBAL );
		}

		[Fact]
		public void SoundAndMusicSwitchesReachTheAudioAndAreSavedWhenTheScreenCloses()
		{
			BuildManagers();
			List<string> toggled = new List<string>();
			SettingsScreen settings = BuildSettingsScreen( toggled );
			settings.BeforeShow();
			settings.gameObject.SetActive( true );
			settings.OnShow();
			Assert.True( AudioManager.Instance.SfxIsOn );
			Assert.True( AudioManager.Instance.MusicIsOn );

			settings.m_MusicToggle.OnPointerClick( null );
			settings.m_SoundToggle.OnPointerClick( null );
			Assert.Equal( new[] { "music False", "sound False" }, toggled );
			Assert.False( settings.m_SoundToggle.isOn );
			Assert.False( settings.m_MusicToggle.isOn );
			Assert.False( AudioManager.Instance.SfxIsOn );
			Assert.False( AudioManager.Instance.MusicIsOn );

			// The outro's last frame
			settings.DisableSettingsScreen();
			Assert.Equal( 0, Saved( "SoundSetting" ) );
			Assert.Equal( 0, Saved( "MusicSetting" ) );
			Assert.Empty( m_Log.m_Errors );
		}

		[Fact]
		public void SavedSwitchesAreShownAndSetOnInitWithoutCallingTheScreenBack()
		{
			BuildManagers();
			List<string> toggled = new List<string>();
			SaveManager.Instance.SaveInt( "SoundSetting", 0, SaveManager.SaveType.GLOBAL );
			SaveManager.Instance.SaveInt( "MusicSetting", 1, SaveManager.SaveType.GLOBAL );

			SettingsScreen settings = BuildSettingsScreen( toggled );
			Assert.Empty( toggled );
			Assert.False( settings.m_SoundToggle.isOn );
			Assert.True( settings.m_MusicToggle.isOn );
			Assert.True( settings.m_SoundToggle.GetComponent<Animator>().GetCurrentAnimatorStateInfo( 0 ).IsName( "Off" ) );
			Assert.True( settings.m_MusicToggle.GetComponent<Animator>().GetCurrentAnimatorStateInfo( 0 ).IsName( "On" ) );
			Assert.False( AudioManager.Instance.SfxIsOn );
			Assert.True( AudioManager.Instance.MusicIsOn );
			Assert.Empty( m_Log.m_Errors );
		}

		[Fact]
		public void PolicySwitchShowsItsTapAndTheChoiceIsKeptWhenThePageCloses()
		{
			BuildManagers();
			PolicyScreenView policy = null;
			StandIn.Build( () =>
			{
				GameObject go = new GameObject( "PolicyScreen" );
				go.SetActive( false );
				policy = go.AddComponent<PolicyScreenView>();
				policy.m_PolicyToggle = Switch( go, "PolicyToggle" );
			} );
			AnalyticsModule.Analytics.Instance.IsAnalyticsEnable = true;

			policy.gameObject.SetActive( true );
			Assert.True( policy.m_PolicyToggle.isOn );
			policy.m_PolicyToggle.OnPointerClick( null );
			Assert.True( policy.m_PolicyToggle.GetComponent<Animator>().GetBool( "Off" ) );

			policy.gameObject.SetActive( false );
			Assert.Equal( 0, Saved( "PolicySetting" ) );
			Assert.False( AnalyticsModule.Analytics.Instance.IsAnalyticsEnable );
			Assert.Empty( m_Log.m_Errors );
		}
	}
}
