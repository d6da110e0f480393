/*
 * Tests the share and rate popups in a booted host. Each test boots the host, records every log
 * message, splitting errors and exceptions from the rest, and removes that handler on Dispose.
 * Show sends a UI event the way the game asks for a popup. Popup finds one under the UI manager,
 * including hidden ones, so a popup's visibility can be checked and a popup never made reads as
 * null.
 */
using System;
using System.Collections.Generic;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using UISystem;
using UISystem.Screens;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class PopupTests : EngineTest, IDisposable
	{
		readonly List<string> m_Logs = new List<string>();
		readonly List<string> m_Errors = new List<string>();

		public PopupTests()
		{
			// The log handler is added before the boot, so errors logged while booting also fail
			// the tests.
			Application.logMessageReceived += OnLog;

			Host.Boot.Create();
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
		}

		void OnLog( string message, string stackTrace, LogType type )
		{
			( type == LogType.Exception || type == LogType.Error ? m_Errors : m_Logs ).Add( message );
		}

		static void Show( int uiEvent )
		{
			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, uiEvent );
		}

		static T Popup<T>() where T : Component
		{
			return UIManager.Instance.GetComponentInChildren<T>( true );
		}

		[Fact]
		public void SharePopupShowsAndTheBackKeyAsksLaterThenClosesAfterItsOutro()
		{
			int backPresses = 0;
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, e => backPresses++ );
			// ITERATION is set to 2 first, so the reset to 0 that the back key causes can be seen.
			SaveManager.Instance.SaveInt( SaveRateMeStatusTokens.ITERATION, 2, SaveManager.SaveType.GLOBAL );
			Show( UIEvent.SHOW_SHARE_ME );
			Frames( 6 );
			ShareGamePopup popup = Popup<ShareGamePopup>();
			Assert.True( popup.gameObject.activeSelf );
			Assert.Null( Popup<RateGamePopup>() );

			StandInInput.PressKey( KeyCode.Escape );
			Frames( 1 );
			Assert.True( popup.GetComponentInChildren<Animator>().GetBool( "PlayOutro" ) );
			// The back key records both the rate-me iteration and the shared flag as 0.
			Assert.Equal( 0, SaveManager.Instance.LoadInt( SaveRateMeStatusTokens.ITERATION, 2, SaveManager.SaveType.GLOBAL ) );
			Assert.Equal( 0, SaveManager.Instance.LoadInt( SaveRateMeStatusTokens.SHARED, 0, SaveManager.SaveType.GLOBAL ) );
			// The back key is the popup's: the screen behind it doesn't go back too
			Assert.Equal( 0, backPresses );

			// Deactivation is immediate, and the object is destroyed within the next 2 frames.
			// That is why it compares equal to null afterwards.
			popup.DisablePopup();
			Assert.False( popup.gameObject.activeSelf );
			Frames( 2 );
			Assert.True( popup == null );
			StandInInput.PressKey( KeyCode.Escape );
			Frames( 1 );
			// With the popup gone, the back key reaches the screen's handler again.
			Assert.Equal( 1, backPresses );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void PopupWaitsUntilTheLoadingScreenIsGone()
		{
			// asked for in the splash, behind its loading screen, it shows once the title is up
			Frames( 21 );
			Assert.IsType<OverGame.SplashGameState>( OverGame.GameManager.Instance.GetCurrentState() );
			Show( UIEvent.SHOW_RATE_ME );
			Frames( 17 );
			Assert.IsType<OverGame.SplashGameState>( OverGame.GameManager.Instance.GetCurrentState() );
			// 17 more frames in, the popup exists but stays hidden while the splash is up.
			Assert.False( Popup<RateGamePopup>().gameObject.activeSelf );

			Frames( 8 );
			Assert.IsType<OverGame.MainMenuGameState>( OverGame.GameManager.Instance.GetCurrentState() );
			// 8 frames later the main menu is up and the waiting popup has been shown.
			Assert.True( Popup<RateGamePopup>().gameObject.activeSelf );
			Assert.Empty( m_Errors );
		}
	}
}
