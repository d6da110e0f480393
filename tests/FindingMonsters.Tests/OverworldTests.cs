using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// Components of the map and the levels that no scene of the host holds, set up as their prefabs would be
	public class OverworldTests : EngineTest
	{
		[Fact]
		public void ACharacterWithATraverseEntryWithoutAClipStillAnimates()
		{
			GameObject go = new GameObject( "Boy" );
			Animation animation = go.AddComponent<Animation>();
			animation.AddClip( new AnimationClip { name = "Boy_Idle" }, "Boy_Idle" );
			OverworldCharacterAnimationController controller = go.AddComponent<OverworldCharacterAnimationController>();
			controller.m_TraverseAnimation = new List<OverworldCharacterAnimationController.TraverseAnimation> { new OverworldCharacterAnimationController.TraverseAnimation() };
			go.AddComponent<OverworldCharacterController>();

			Frames( 1 );

			Assert.True( animation.IsPlaying( "Boy_Idle" ) );
		}
	}
}
