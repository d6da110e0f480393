/*
 * Tests photo scoring in a level run by the host: how long a pose counts as repeated, environment
 * scoring from scenery, and the medal tags on the end screen. The HostTest base supplies the level
 * start, the shutter, the taken photos and the logged errors. SceneryElement places a scoring box
 * collider 10 units in front of the camera and shifts it sideways, so each photo sees it until it
 * is moved.
 */
using System;
using System.Collections.Generic;
using UISystem.Screens;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class PhotoScoreTests : HostTest
	{
		[Fact]
		public void APoseIsRepeatedOnlyWhileTheEarlierPhotoIsYoungerThanTheCooldown()
		{
			// The last argument, 5f, is the cooldown the test name refers to. A later photo of the
			// same pose counts as repeated only while this one is younger than that.
			MomentPhoto first = new MomentPhoto( 1, null, "yeti_idle", MaskInfo.MaskModifier.NONE, false, false, 5f );
			Frames( 30 );
			Assert.True( new MomentPhoto( 1, null, "yeti_idle", MaskInfo.MaskModifier.NONE, false, false, 5f ).IsRepeated( first ) );

			Frames( 30 );
			Assert.False( new MomentPhoto( 1, null, "yeti_idle", MaskInfo.MaskModifier.NONE, false, false, 5f ).IsRepeated( first ) );
		}

		// An element of the scenery before the camera, as a level places it: it scores in the photos it is seen in
		static ElementScoreInfo SceneryElement( CameraMode.ElementScoreType type, float right )
		{
			Transform camera = CameraController.Instance.mainCamera.transform;
			GameObject go = new GameObject( type.ToString() );
			go.layer = LayerMask.NameToLayer( Layers.ScoreCollider );
			// A negative right moves the element to the camera's left, so -3 and 3 put the two
			// elements side by side in view.
			go.transform.position = camera.position + camera.forward * 10f + camera.rotation * Vector3.right * right;
			go.AddComponent<BoxCollider>();
			ElementScoreInfo info = go.AddComponent<ElementScoreInfo>();
			// m_Environment makes the element count toward the environment score rather than a
			// pose.
			info.m_Environment = true;
			info.elementType = type;
			return info;
		}

		// A medium landmark scores the medium landmark's value (40 for a whole one); an ambient creature marks only the photos
		// it is seen in
		[Fact]
		public void ALandmarkScoresItsOwnValueAndAnAmbientCreatureMarksOnlyThePhotosItIsSeenIn()
		{
			StartFirstLevel();
			SceneryElement( CameraMode.ElementScoreType.ENV_LANDMARK_MEDIUM, -3f );
			ElementScoreInfo creature = SceneryElement( CameraMode.ElementScoreType.ENV_AMBIENT_CREATURE, 3f );
			ShutterClick();
			// The 40 comes from the landmark alone, so the ambient creature adds nothing to the
			// environment score, only the flag.
			Assert.Equal( 40, m_Photos[0].m_EnvironmentScore );
			Assert.True( m_Photos[0].m_AmbienceCreature );

			// Moved 10 units behind the camera, the creature is out of the second photo.
			creature.transform.position = CameraController.Instance.mainCamera.transform.position - CameraController.Instance.mainCamera.transform.forward * 10f;
			ShutterClick();
			Assert.False( m_Photos[1].m_AmbienceCreature );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void PhotoTagsShowTheMedalOfTheHighestThresholdThePhotoReaches()
		{
			StartFirstLevel();
			ShutterClick();
			Photo photo = m_Photos[0];
			Assert.True( photo.m_PoseTotalScore > 0 );

			ScoreManager scores = ScoreManager.Instance;
			// The list is deliberately unsorted. Gold sits one above the pose score, silver equals
			// it and bronze is 1, so silver is the highest threshold reached.
			scores.m_PoseMedalScores = new List<MedalScoreInfo>
			{
				new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.GOLD, m_score = photo.m_PoseTotalScore + 1 },
				new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.BRONZE, m_score = 1 },
				new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.SILVER, m_score = photo.m_PoseTotalScore },
			};
			// No scenery is placed, so the environment score is below bronze's 1 and no
			// environment medal shows.
			scores.m_EnvironmentMedalScores = new List<MedalScoreInfo> { new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.BRONZE, m_score = 1 } };

			// the second film ends the level; the result shows the first picture's tags
			ShutterClick();
			// Time is run on until the end screen is up.
			Run( "wait 8" );
			Transform tags = UnityEngine.Object.FindObjectOfType<EndGameScreen>().m_ScoreScreen.transform.Find( "PicturesTaken/PhotoTags" );
			// The values follow the order bronze, silver, gold: only silver is on.
			Assert.Equal( new[] { false, true, false }, Array.ConvertAll( new[] { "BRONZE", "SILVER", "GOLD" }, m => tags.Find( "PoseMedal_" + m ).gameObject.activeSelf ) );
			Assert.Equal( new[] { false, false, false }, Array.ConvertAll( new[] { "BRONZE", "SILVER", "GOLD" }, m => tags.Find( "EnvironmentMedal_" + m ).gameObject.activeSelf ) );
			Assert.Empty( m_Errors );
		}
	}
}
