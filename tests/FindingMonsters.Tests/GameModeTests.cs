using System.Collections.Generic;
using CameraGame;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// A game mode's rule judged on real photos of the Yeti in the host's first level, its round under way
	public class GameModeTests : HostTest
	{
		readonly List<Photo> m_Shots = new List<Photo>();

		public GameModeTests()
		{
			EnterFirstLevel();
			YetiInView( false );
			StartRound();
		}

		// The level's game mode as CameraGameManager builds it on ENTER_STATE
		static GameModeManager Modes( params GameModeRule[] rules )
		{
			GameModeDescriptor descriptor = new GameModeDescriptor();
			descriptor.m_Rules = new List<GameModeRule>( rules );
			GameModeManager modes = new GameModeManager();
			modes.Init( descriptor, CameraGameManager.Instance );
			modes.Start();
			return modes;
		}

		static T Rule<T>( GameModeRule.GameType type ) where T : GameModeRule, new()
		{
			T rule = new T();
			rule.m_GameType = type;
			return rule;
		}

		// A shot as CameraGameManager.DoTakePicture takes it: the photo is scored and joins the photos
		Photo TakePhoto()
		{
			PhotoScoreController.Instance.TakePhoto();
			Photo photo = PhotoScoreController.Instance.GetPhoto();
			m_Shots.Add( photo );
			return photo;
		}

		// A shot and what CameraGameManager.PhotoTaken tells the modes after it
		GameResult Shoot( GameModeManager modes )
		{
			TakePhoto();
			GameResult result = modes.GetResult( m_Shots );
			modes.PhotoTaken( result );
			return result;
		}

		[Fact]
		public void MaskModeIsMetByAPhotoOfTheMonsterInTheMatchState()
		{
			RuleMaskDescriptor mask = Rule<RuleMaskDescriptor>( GameModeRule.GameType.MASK );
			mask.m_MatchState = Resources.Load<AIStateDescriptor>( "AI/Yeti/States/Yeti_Wave" );
			GameModeManager modes = Modes( mask );

			// CameraModeScreen checks the rule (CheckFilmEnded) before the modes hear of the first photo (PhotoTaken)
			Assert.False( modes.CheckRuleAccomplished() );
			Shoot( modes );
			Assert.False( modes.CheckRuleAccomplished() );

			YetiInView( true );
			Frames( 2 );
			Shoot( modes );
			Assert.True( modes.CheckRuleAccomplished() );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ConditionalAnimationModeScoresOnlyThePhotosOfTheRulesAnimations()
		{
			RuleConditionalAnimationDescriptor animation = Rule<RuleConditionalAnimationDescriptor>( GameModeRule.GameType.CONDITIONAL_ANIMATION );
			animation.m_ValidAnimations = new List<AnimationClip> { Resources.Load<AnimationClip>( "AI/Yeti/Animations/yeti_wave" ) };
			GameModeManager modes = Modes( animation );

			YetiInView( true );
			Frames( 2 );
			Photo wave = TakePhoto();
			Frames( 12 );   // the wave is over: the Yeti idles in view
			GameResult result = Shoot( modes );

			Assert.Equal( 2, result.m_ListPhotos.Count );
			Assert.Equal( new[] { wave }, result.m_ValidPhotos );
			Assert.True( wave.m_PhotoScore > 0 );
			Assert.Equal( wave.m_PhotoScore, result.m_ValidPhotoScore );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ConditionalZoomModeScoresOnlyThePhotosTakenWithTheRulesZoom()
		{
			RuleConditionalZoomDescriptor zoom = Rule<RuleConditionalZoomDescriptor>( GameModeRule.GameType.CONDITIONAL_ZOOM );
			zoom.m_Zoom = true;
			GameModeManager modes = Modes( zoom );

			YetiInView( true );
			TakePhoto();
			Run( "call CameraModeScreen CameraModeScreen.ToggleZoom" );
			Photo zoomed = TakePhoto();
			GameResult result = Shoot( modes );

			Assert.Equal( 3, result.m_ListPhotos.Count );
			Assert.Equal( 2, result.m_ValidPhotos.Count );
			Assert.Contains( zoomed, result.m_ValidPhotos );
			Assert.Empty( m_Errors );
		}
	}
}
