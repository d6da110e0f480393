using System;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class ShutterControllerTests : EngineTest, IDisposable
	{
		readonly YetiLevel m_Level;

		public ShutterControllerTests()
		{
			m_Level = new YetiLevel();
			m_Level.StartGame();
			m_Level.Look( true );
			Frames( 2 );
		}

		public void Dispose()
		{
			Time.timeScale = 1f;
			m_Level.Dispose();
		}

		// What CameraModeScreen.ShutterCamera does on a shot: the game stops and the shot's picture joins ShutterDoTakePicture
		void Shoot( ShutterController shutter, Action finished )
		{
			Time.timeScale = 0f;
			shutter.ShutterFinished += finished;
			shutter.ShutterDoTakePicture += () => m_Level.TakePhoto();
			shutter.StartShutter();
		}

		[Fact]
		public void EachShotTakesExactlyOnePhotoWhileTheGameIsStopped()
		{
			ShutterController shutter = CameraController.Instance.mainCamera.GetComponentInChildren<ShutterController>();
			int finished = 0;
			Action afterFlash = null;
			afterFlash = () => { finished++; shutter.ShutterFinished -= afterFlash; };

			Shoot( shutter, afterFlash );
			Frames( 10 );
			Assert.Equal( 1, m_Level.m_Photos.PhotoCount );
			Assert.Equal( 1, finished );

			Shoot( shutter, afterFlash );
			Frames( 10 );
			Assert.Equal( 2, m_Level.m_Photos.PhotoCount );
			Assert.Equal( 2, finished );
			Assert.Empty( m_Level.m_Errors );
		}
	}
}
