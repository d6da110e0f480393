/*
 * Writes saved global sound and music values, then checks that the settings screen shows and
 * applies them during Init without raising its switches' change events. It also checks that one
 * click on the music switch after BeforeShow raises the event once and turns music off. The test
 * fails if any error is collected, and Dispose releases the collector.
 */
using System;
using System.Collections.Generic;
using Audio;
using FindingMonstersSaveManager;
using UISystem.Screens;
using UnityEngine;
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

		[Fact]
		public void SavedSwitchesAreShownAndSetOnInitWithoutCallingTheScreenBackAndATapCallsItOnce()
		{
			Host.Boot.Create();
			// Sound is saved as 0 and music as 1, so Init should leave the sound switch off and
			// the music switch on, and the animators and audio manager are checked against that.
			SaveManager.Instance.SaveInt( "SoundSetting", 0, SaveManager.SaveType.GLOBAL );
			SaveManager.Instance.SaveInt( "MusicSetting", 1, SaveManager.SaveType.GLOBAL );

			// the host's settings screen, its switches wired to it as the prefab's are (toggled notes each call), then Init as the start screen does
			SettingsScreen settings = UnityEngine.Object.Instantiate( Resources.Load<GameObject>( Host.Boot.SettingsScreenPath ) ).GetComponent<SettingsScreen>();
			List<string> toggled = new List<string>();
			settings.m_SoundToggle.onValueChanged.AddListener( settings.SoundToggled );
			settings.m_MusicToggle.onValueChanged.AddListener( settings.MusicToggled );
			// These note listeners run after the screen's own handlers, so each entry in toggled
			// marks one change event raised on that switch.
			settings.m_SoundToggle.onValueChanged.AddListener( on => toggled.Add( "sound " + on ) );
			settings.m_MusicToggle.onValueChanged.AddListener( on => toggled.Add( "music " + on ) );
			settings.Init();

			// An empty list here means Init set isOn on both switches without raising
			// onValueChanged.
			Assert.Empty( toggled );
			Assert.False( settings.m_SoundToggle.isOn );
			Assert.True( settings.m_MusicToggle.isOn );
			Assert.True( settings.m_SoundToggle.GetComponent<Animator>().GetCurrentAnimatorStateInfo( 0 ).IsName( "Off" ) );
			Assert.True( settings.m_MusicToggle.GetComponent<Animator>().GetCurrentAnimatorStateInfo( 0 ).IsName( "On" ) );
			Assert.False( AudioManager.Instance.SfxIsOn );
			Assert.True( AudioManager.Instance.MusicIsOn );

			settings.BeforeShow();
			// The click passes no event data; because music was on, exactly one event carrying
			// false is expected.
			settings.m_MusicToggle.OnPointerClick( null );
			Assert.Equal( new[] { "music False" }, toggled );
			Assert.False( AudioManager.Instance.MusicIsOn );
			Assert.Empty( m_Log.m_Errors );
		}
	}
}
