using System;
using System.Collections.Generic;
using CameraGame;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class GameModeTests : EngineTest, IDisposable
	{
		readonly YetiLevel m_Level;

		public GameModeTests()
		{
			m_Level = new YetiLevel();
			m_Level.StartGame();
			Frames( 2 );
		}

		public void Dispose()
		{
			m_Level.Dispose();
		}

		// The level's game mode as CameraGameManager builds it on ENTER_STATE
		GameModeManager Modes( params GameModeRule[] rules )
		{
			GameModeDescriptor descriptor = new GameModeDescriptor();
			descriptor.m_Rules = new List<GameModeRule>( rules );
			GameModeManager modes = new GameModeManager();
			modes.Init( descriptor, m_Level.m_CameraGame );
			modes.Start();
			return modes;
		}

		static T Rule<T>( GameModeRule.GameType type ) where T : GameModeRule, new()
		{
			T rule = new T();
			rule.m_GameType = type;
			return rule;
		}

		// A shot and what CameraGameManager.PhotoTaken tells the modes after it
		GameResult Shoot( GameModeManager modes )
		{
			m_Level.TakePhoto();
			GameResult result = modes.GetResult( m_Level.m_Photos.PhotoList );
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

			m_Level.Look( true );
			Frames( 2 );
			Shoot( modes );
			Assert.True( modes.CheckRuleAccomplished() );
			Assert.Empty( m_Level.m_Errors );
		}

		[Fact]
		public void ConditionalAnimationModeScoresOnlyThePhotosOfTheRulesAnimations()
		{
			RuleConditionalAnimationDescriptor animation = Rule<RuleConditionalAnimationDescriptor>( GameModeRule.GameType.CONDITIONAL_ANIMATION );
			animation.m_ValidAnimations = new List<AnimationClip> { Resources.Load<AnimationClip>( "AI/Yeti/Animations/yeti_wave" ) };
			GameModeManager modes = Modes( animation );

			m_Level.Look( true );
			Frames( 2 );
			Photo wave = m_Level.TakePhoto();
			m_Level.Look( false );
			Frames( 12 );
			GameResult result = Shoot( modes );

			Assert.Equal( 2, result.m_ListPhotos.Count );
			Assert.Equal( new[] { wave }, result.m_ValidPhotos );
			Assert.True( wave.m_PhotoScore > 0 );
			Assert.Equal( wave.m_PhotoScore, result.m_ValidPhotoScore );
			Assert.Empty( m_Level.m_Errors );
		}

		[Fact]
		public void ConditionalZoomModeScoresOnlyThePhotosTakenWithTheRulesZoom()
		{
			RuleConditionalZoomDescriptor zoom = Rule<RuleConditionalZoomDescriptor>( GameModeRule.GameType.CONDITIONAL_ZOOM );
			zoom.m_Zoom = true;
			GameModeManager modes = Modes( zoom );

			m_Level.Look( true );
			m_Level.TakePhoto();
			CameraController.Instance.ApplyZoom( new Messaging.EventSystem.UICameraEvent( 1f ) );
			Photo zoomed = m_Level.TakePhoto();
			GameResult result = Shoot( modes );

			Assert.Equal( 3, result.m_ListPhotos.Count );
			Assert.Equal( 2, result.m_ValidPhotos.Count );
			Assert.Contains( zoomed, result.m_ValidPhotos );
			Assert.Empty( m_Level.m_Errors );
		}
	}
}
