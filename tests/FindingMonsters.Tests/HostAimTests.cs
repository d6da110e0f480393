using System.IO;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The first level's round, played with the phone's gestures and motion through the host; what the host reports is kept
	public class HostAimTests : HostTest
	{
		readonly StringWriter m_Output = new StringWriter();
		readonly AIController m_Yeti;

		/// <summary>
		/// The level is started before the host commands are replaced, so m_Output holds only what
		/// is reported from the round on.
		/// </summary>
		public HostAimTests()
		{
			StartFirstLevel();
			m_Host = new Host.Commands( m_Output );
			m_Yeti = GameObject.Find( "Yeti" ).GetComponent<AIController>();
		}

		bool YetiOnCamera
		{
			get { return MonsterManager.Instance.IsPlayerLookingAtMonster( m_Yeti.gameObject ); }
		}

		[Fact]
		public void TurningTheCameraAwayAndBackMakesTheYetiWave()
		{
			Transform camera = CameraController.Instance.mainCamera.transform;
			Assert.True( YetiOnCamera );
			Assert.NotEqual( "Yeti_Wave", m_Yeti.CurrentState.name );

			// a swipe to the left turns the camera right, off the Yeti
			Run( "swipe 1000 600 -150 0", "wait 1" );
			// A 150-pixel swipe turns the camera to a yaw between 50 and 70 degrees.
			Assert.InRange( camera.eulerAngles.y, 50f, 70f );
			Assert.False( YetiOnCamera );
			Assert.NotEqual( "Yeti_Wave", m_Yeti.CurrentState.name );

			// the phone turned left as far brings the Yeti back on camera: its camera-triggered group plays
			Run( "gyro -60 0", "wait 0.5" );
			Assert.True( YetiOnCamera );
			Assert.Equal( "Yeti_Wave", m_Yeti.CurrentState.name );
			string output = m_Output.ToString();
			Assert.Contains( "[view] Yeti off camera", output );
			Assert.Contains( "[view] Yeti on camera", output );
			Assert.Contains( "[ai] Yeti: Yeti_Wave, group Yeti_Group_OnCamera", output );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void APinchZoomsInAndOut()
		{
			CameraController camera = CameraController.Instance;
			float unzoomed = camera.mainCamera.fieldOfView;
			Run( "wait 1", "pinch out" );
			Assert.True( camera.IsZoomed );
			// Zooming in sets the field of view to exactly 30.
			Assert.Equal( 30f, camera.mainCamera.fieldOfView );
			Assert.Contains( "[zoom] in, field of view 30", m_Output.ToString() );

			Run( "wait 1", "pinch in" );
			Assert.False( camera.IsZoomed );
			Assert.Equal( unzoomed, camera.mainCamera.fieldOfView );   // the view the level started with: taps land where they did
			// The unzoomed view of this level is 50, as the report shows.
			Assert.Contains( "[zoom] out, field of view 50", m_Output.ToString() );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheCameraRaisedReturnsToItsPlaceOnTheRig()
		{
			CameraController camera = CameraController.Instance;
			Vector3 start = camera.transform.position;
			camera.AddCameraHeight( 2f );
			// Compared to 3 decimal places, as a float sum need not be exact.
			Assert.Equal( start.y + 2f, camera.GetCameraHeight(), 3 );

			camera.RestoreInitialPosition();
			// A tolerance of 0.001 units, as the restored position is a float.
			Assert.True( Vector3.Distance( start, camera.transform.position ) < 0.001f, camera.transform.position.ToString() );
		}
	}
}
