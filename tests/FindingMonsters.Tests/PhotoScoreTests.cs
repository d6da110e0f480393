using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class PhotoScoreTests : EngineTest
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
			using( YetiLevel level = new YetiLevel() )
			{
				level.StartGame();
				level.Look( true );
				Frames( 2 );
				Photo photo = level.TakePhoto();
				Assert.True( photo.m_PoseTotalScore > 0 );

				ScoreManager scores = ScoreManager.Instance;
				scores.m_PoseMedalScores = new List<MedalScoreInfo>
				{
					new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.GOLD, m_score = photo.m_PoseTotalScore + 1 },
					new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.BRONZE, m_score = 1 },
					new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.SILVER, m_score = photo.m_PoseTotalScore },
				};
				scores.m_EnvironmentMedalScores = new List<MedalScoreInfo> { new MedalScoreInfo { m_MedalType = ScoreManager.MedalType.BRONZE, m_score = 1 } };

				List<MedalIcon> pose = Icons();
				List<MedalIcon> environment = Icons();
				PhotoTagsController tags = null;
				StandIn.Build( () =>
				{
					tags = new GameObject( "PhotoTags" ).AddComponent<PhotoTagsController>();
					StandIn.SetField( tags, "m_PoseMedalIcons", pose );
					StandIn.SetField( tags, "m_EnvironmentMedalIcons", environment );
					StandIn.SetField( tags, "m_BonusMedalIcons", Icons() );
				} );

				tags.UpdateTags( photo );

				Assert.Equal( new[] { false, true, false }, pose.ConvertAll( i => i.m_Icon.activeSelf ) );
				Assert.DoesNotContain( environment, i => i.m_Icon.activeSelf );
				Assert.Empty( level.m_Errors );
			}
		}

		static List<MedalIcon> Icons()
		{
			List<MedalIcon> icons = new List<MedalIcon>();
			foreach( ScoreManager.MedalType type in new[] { ScoreManager.MedalType.BRONZE, ScoreManager.MedalType.SILVER, ScoreManager.MedalType.GOLD } )
			{
				icons.Add( new MedalIcon { m_Icon = new GameObject( type.ToString() ), m_MedalType = type } );
			}
			return icons;
		}
	}
}
