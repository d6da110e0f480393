using CameraGame;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The Yeti's AI in the host's first level, its round started while the Yeti is out of the camera's view
	public class AIControllerTests : HostTest
	{
		readonly AIController m_AI;
		readonly MonsterAnimationController m_Animation;

		public AIControllerTests()
		{
			EnterFirstLevel();
			YetiInView( false );
			StartRound();
			m_AI = GameObject.Find( "Yeti" ).GetComponent<AIController>();
			m_Animation = m_AI.GetComponent<MonsterAnimationController>();
		}

		string StateName
		{
			get { return m_AI.CurrentState == null ? null : m_AI.CurrentState.name; }
		}

		[Fact]
		public void CameraTriggerMovesTheMonsterFromItsGroupStreamToTheTriggeredState()
		{
			Assert.Equal( AIController.AIGameState.GAME, CameraGameManager.Instance.m_CurrentState );
			// the default group's idle stream (idle, then look around) plays until the camera sees the Yeti
			Assert.Contains( StateName, new[] { "Yeti_Idle", "Yeti_LookAround" } );
			// Each state plays the clip named as the state in lower case, e.g. Yeti_Idle plays
			// yeti_idle.
			Assert.Equal( StateName.ToLowerInvariant(), m_Animation.CurrentAnimationClip.name );

			YetiInView( true );
			// Two frames are allowed for the trigger to take the Yeti to its wave.
			Frames( 2 );
			Assert.Equal( "Yeti_Wave", StateName );
			Assert.Equal( "yeti_wave", m_Animation.CurrentAnimationClip.name );

			// The wave ends with its animation; the stream is over and the default group takes the monster back
			Frames( 12 );
			Assert.Equal( "Yeti_Idle", StateName );
			Assert.Contains( m_AI.GetDoneStates(), s => s.name == "Yeti_Wave" );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void APlayedStreamRestsItsCooldownBeforeATriggerPicksItAgain()
		{
			YetiInView( true );
			// 14 frames: the 2 for the trigger and the 12 the wave takes, as in the test above.
			Frames( 14 );
			Assert.Equal( "Yeti_Idle", StateName );

			// The wave stream rests 10 seconds: looking away and back again at once leaves the monster idle
			YetiInView( false );
			// One frame out of view is far short of the 10-second rest.
			Frames( 1 );
			YetiInView( true );
			Frames( 2 );
			Assert.NotEqual( "Yeti_Wave", StateName );

			YetiInView( false );
			// 100 frames are taken to outlast the 10-second rest.
			Frames( 100 );
			YetiInView( true );
			Frames( 2 );
			Assert.Equal( "Yeti_Wave", StateName );
			Assert.Empty( m_Errors );
		}
	}
}
