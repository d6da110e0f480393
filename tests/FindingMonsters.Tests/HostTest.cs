using System;
using System.Collections.Generic;
using System.IO;
using CameraGame;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The game as the host starts it (Host.Boot) and plays it (the host's commands); the errors the game logs are kept
	public abstract class HostTest : EngineTest, IDisposable
	{
		readonly LoggedErrors m_Log;
		protected readonly List<string> m_Errors;
		protected readonly List<Photo> m_Photos = new List<Photo>();
		protected GameResult m_Result;
		protected Host.Commands m_Host;

		// the log starts after EngineTest has cleared the last test's world: what that world logs as it goes is not this test's
		protected HostTest()
		{
			m_Log = new LoggedErrors();
			m_Errors = m_Log.m_Errors;
		}

		public void Dispose()
		{
			m_Log.Dispose();
		}

		// A run of the host (on the test's save folder): the boot scene, the prefabs and the game's scenes
		protected void Boot()
		{
			Host.Boot.Create();
			// Boot's commands report to TextWriter.Null. A test that reads the report replaces
			// m_Host with its own writer after booting.
			m_Host = new Host.Commands( TextWriter.Null );
		}

		// A run of the host up to the map of slot 0 (a used slot is continued)
		protected void BootToMap()
		{
			Boot();
			Run( "wait 8", "call SlotSelectionScreen SlotSelectionScreenView.LoadGame 0", "wait 3" );
		}

		protected void Run( params string[] lines )
		{
			foreach( string line in lines )
			{
				m_Host.Run( line );
			}
		}

		// From the map, walks to the first level's token and plays it up to its start popup; its photos and result are kept
		protected void EnterFirstLevel()
		{
			BootToMap();
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4", "call LevelInfoPopup_TUTORIAL InfoPopupController.DisablePopup", "click Button", "wait 3" );
			KeepPhotosAndResult();
		}

		// The level's photos and result, as the camera game tells them
		protected void KeepPhotosAndResult()
		{
			// Registered anew on each call and not removed here, so they stay for the rest of the
			// test.
			MessagingManager.Instance.RegisterEvent( DefaultChannels.CAMERA_GAME, CameraResultEvent.PHOTO_RESULT, e => m_Result = ( (CameraResultEvent)e ).m_GameResult );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.CAMERA_GAME, CameraResultEvent.PHOTO_TAKEN, e => m_Photos.Add( ( (CameraResultEvent)e ).m_Photo ) );
		}

		// The first level's round under way: its start popup closed and the countdown over
		protected void StartFirstLevel()
		{
			EnterFirstLevel();
			StartRound();
		}

		// (a level with help pages shows them first: the player starts from their last page)
		protected void StartRound()
		{
			Run( "call StartPopup StartPopupView.ClosePopup" );
			// The help popup is looked up by name; a level without one goes straight to the
			// countdown.
			if( GameObject.Find( "HelpPopup" ) != null ) Run( "call HelpPopup HelpPopupView.ButtonStartHandler" );
			Run( "call CountDownPopup CountDownController.CountDownEnded", "wait 1" );
		}

		protected void ShutterClick()
		{
			Run( "call CameraModeScreen CameraModeScreen.ShutterClick", "wait 2" );
		}

		// A Forest level's progress, by its asset's name
		protected static LevelInfo Level( string name )
		{
			return MapManager.Instance.FindLevelByDescriptor( Resources.Load<LevelDescriptor>( "World/Forest/Levels/" + name ) );
		}

		protected static T Find<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		// The text of that name under parent (shown or hidden)
		protected static string Text( Component parent, string name )
		{
			foreach( UnityEngine.UI.Text text in parent.GetComponentsInChildren<UnityEngine.UI.Text>( true ) )
			{
				if( text.name == name ) return text.text;
			}
			return null;
		}

		// Runs frames until the condition holds (at most `seconds` of game time)
		protected void Until( Func<bool> condition, float seconds = 30f )
		{
			// The condition is checked before each frame, so one that holds at once runs no frame.
			// t grows by FrameTime, so at most seconds / FrameTime frames run before "timed out".
			for( float t = 0f; !condition(); t += Host.Commands.FrameTime )
			{
				Assert.True( t < seconds, "timed out" );
				m_Host.Frames( 1 );
			}
		}

		// The level's Yeti stands 10 units before the camera, or behind it
		protected static void YetiInView( bool inView )
		{
			// A negative distance puts it behind the camera, out of view.
			YetiBeforeTheCamera( inView ? 10f : -10f );
		}

		// The level's Yeti stands that far along the camera's view
		protected static void YetiBeforeTheCamera( float distance )
		{
			Transform cam = CameraController.Instance.mainCamera.transform;
			GameObject.Find( "Yeti" ).transform.position = cam.position + cam.forward * distance;
		}
	}

	// Collects the errors and exceptions the engine logs while a test runs
	internal sealed class LoggedErrors : IDisposable
	{
		public readonly List<string> m_Errors = new List<string>();

		public LoggedErrors()
		{
			// Subscribed until Dispose; an instance not disposed goes on collecting the errors of
			// whatever runs next.
			Application.logMessageReceived += OnLog;
		}

		private void OnLog( string condition, string stackTrace, LogType type )
		{
			// Only errors and exceptions count, and only their message is kept.
			if( type == LogType.Exception || type == LogType.Error )
			{
				m_Errors.Add( condition );
			}
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
		}
	}
}
