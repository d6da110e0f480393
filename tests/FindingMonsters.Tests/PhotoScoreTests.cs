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
			MomentPhoto first = new MomentPhoto( 1, null, "yeti_idle", MaskInfo.MaskModifier.NONE, false, false, 5f );
			Frames( 30 );
			Assert.True( new MomentPhoto( 1, null, "yeti_idle", MaskInfo.MaskModifier.NONE, false, false, 5f ).IsRepeated( first ) );

			Frames( 30 );
			Assert.False( new MomentPhoto( 1, null, "yeti_idle", MaskInfo.MaskModifier.NONE, false, false, 5f ).IsRepeated( first ) );
		}

		[Fact]
		public void PhotoTagsShowTheMedalOfTheHighestThresholdThePhotoReaches()
		{
			StartFirstLevel();
			ShutterClick();
			Photo photo = m_Photos[0];
			Assert.True( photo.m_PoseTotalScore > 0 );

			ScoreManager scores = ScoreManager.Instance;
			scores.m_PoseMedalScores = new List<MedalScoreInfo>
			{
				new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.GOLD, m_score = photo.m_PoseTotalScore + 1 },
				new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.BRONZE, m_score = 1 },
				new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.SILVER, m_score = photo.m_PoseTotalScore },
			};
			scores.m_EnvironmentMedalScores = new List<MedalScoreInfo> { new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.BRONZE, m_score = 1 } };

			// the second film ends the level; the result shows the first picture's tags
			ShutterClick();
			Run( "wait 8" );
			Transform tags = UnityEngine.Object.FindObjectOfType<EndGameScreen>().m_ScoreScreen.transform.Find( "PicturesTaken/PhotoTags" );
			Assert.Equal( new[] { false, true, false }, Array.ConvertAll( new[] { "BRONZE", "SILVER", "GOLD" }, m => tags.Find( "PoseMedal_" + m ).gameObject.activeSelf ) );
			Assert.Equal( new[] { false, false, false }, Array.ConvertAll( new[] { "BRONZE", "SILVER", "GOLD" }, m => tags.Find( "EnvironmentMedal_" + m ).gameObject.activeSelf ) );
			Assert.Empty( m_Errors );
		}
	}
}
