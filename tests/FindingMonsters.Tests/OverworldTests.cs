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
			// One entry left at its defaults, with no clip.
			controller.m_TraverseAnimation = new List<OverworldCharacterAnimationController.TraverseAnimation> { new OverworldCharacterAnimationController.TraverseAnimation() };
			go.AddComponent<OverworldCharacterController>();

			// One frame for the components to start.
			Frames( 1 );

			Assert.True( animation.IsPlaying( "Boy_Idle" ) );
		}

		// Each clip of the sequencer (and its child's) in turn, then the first again
		[Fact]
		public void ASequencerOfTwoClipsPlaysThemInALoop()
		{
			GameObject go = new GameObject( "Sequencer" );
			Animation animation = go.AddComponent<Animation>();
			GameObject child = new GameObject( "Monster" );
			Animation childAnimation = child.AddComponent<Animation>();
			AnimationSequencer sequencer = go.AddComponent<AnimationSequencer>();
			// Two clips of half a second on the rig and two on the child.
			sequencer.animations = new AnimationClip[2];
			sequencer.MonsterAnimations = new AnimationClip[2];
			for( int i = 0; i < 2; i++ )
			{
				sequencer.animations[i] = new AnimationClip { name = "Rig_" + i, length = 0.5f };
				sequencer.MonsterAnimations[i] = new AnimationClip { name = "Monster_" + i, length = 0.5f };
				animation.AddClip( sequencer.animations[i], sequencer.animations[i].name );
				childAnimation.AddClip( sequencer.MonsterAnimations[i], sequencer.MonsterAnimations[i].name );
			}
			sequencer.AnimationChild = child;

			// Errors the sequencer logs are collected here, not thrown.
			using( LoggedErrors log = new LoggedErrors() )
			{
				Frames( 8 );
				Assert.True( animation.IsPlaying( "Rig_1" ) && childAnimation.IsPlaying( "Monster_1" ) );
				Frames( 8 );
				Assert.True( animation.IsPlaying( "Rig_0" ) && childAnimation.IsPlaying( "Monster_0" ) );
				Assert.Empty( log.m_Errors );
			}
		}

		// A level scene's stored lightmaps are the ones drawn once it starts
		[Fact]
		public void ALevelsSettingsApplyItsStoredLightmaps()
		{
			Texture2D near = new Texture2D( 4, 4 ), far = new Texture2D( 4, 4 );
			LevelSettings settings = new GameObject( "LevelSettings" ).AddComponent<LevelSettings>();
			// One near and far pair stored in the settings.
			settings.lightmaps = new[] { new LevelSettings.LightmapTextures { lightmapNear = near, lightmapFar = far } };

			Frames( 1 );

			// Exactly the stored pair, no more.
			Assert.Single( LightmapSettings.lightmaps );
			Assert.Same( near, LightmapSettings.lightmaps[0].lightmapNear );
			Assert.Same( far, LightmapSettings.lightmaps[0].lightmapFar );
		}

		// A trigger that ignores another while it is active: once left, the other one takes the camera
		[Fact]
		public void ACameraTriggerIgnoresAnotherOnlyWhileActive()
		{
			new GameObject( "MapCamera" ).AddComponent<CameraControllerOverworld>();
			CameraTrigger bridge = new GameObject( "Bridge" ).AddComponent<CameraTrigger>();
			CameraTrigger river = new GameObject( "River" ).AddComponent<CameraTrigger>();
			bridge.m_IgnoreTriggers = new List<CameraTrigger> { river };
			river.m_IgnoreTriggers = new List<CameraTrigger>();
			// A frame so the camera and the triggers are up before either trigger is entered.
			Frames( 1 );

			bridge.Init();
			river.Init();
			// The bridge, entered first, keeps the river off.
			Assert.False( river.m_Active );

			bridge.Exit();
			// Entered again once the bridge is left.
			river.Init();
			Assert.True( river.m_Active );
		}

		// The reset key (A) while a sequence of meshes runs: they all stay off
		[Fact]
		public void TheMeshSequencerStopsItsSequenceOnReset()
		{
			MeshSequencer sequencer = new GameObject( "Sequencer" ).AddComponent<MeshSequencer>();
			sequencer.meshes = new Transform[3];
			for( int i = 0; i < 3; i++ )
			{
				sequencer.meshes[i] = new GameObject( "Mesh" + i ).transform;
			}
			Frames( 1 );

			// Q starts the sequence; five frames in, the first mesh is on.
			StandInInput.PressKey( KeyCode.Q );
			Frames( 5 );
			Assert.True( sequencer.meshes[0].gameObject.activeSelf );
			StandInInput.PressKey( KeyCode.A );
			Frames( 15 );

			Assert.DoesNotContain( sequencer.meshes, m => m.gameObject.activeSelf );
		}

		// A second paused, half a second playing, in turn
		[Fact]
		public void TheStepAnimatedParticlesPauseAndPlayInTurn()
		{
			GameObject go = new GameObject( "Particles" );
			ParticleSystem particles = go.AddComponent<ParticleSystem>();
			StepAnimateParticleSystem step = go.AddComponent<StepAnimateParticleSystem>();
			// One second paused and half a second playing. 40 frames of a tenth of a second are 4
			// s: two 1.5 s cycles, then the third pause.
			step.downtime = 1f;
			step.uptime = 0.5f;

			string played = "";
			for( int i = 0; i < 40; i++ )
			{
				Frames( 1 );
				played += particles.isPlaying ? "+" : "-";
			}

			// (a frame more or less as the steps' ends fall between frames of a tenth of a second)
			Assert.Matches( "^-{11,12}\\+{6,7}-{11,12}\\+{6,7}-*$", played );
		}
	}
}
