/*
 * Checks the order in which GameEntity runs state callbacks. Switching states exits the old state
 * before entering the new one. A state that switches again from inside its own Enter is exited
 * before the next state is entered, and after one frame only the final state is updated.
 */
using System.Collections.Generic;
using GenericStateMachine;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class StateMachineTests : EngineTest
	{
		private class LoggingState : State
		{
			public List<string> m_Log;
			public string m_Name;
			public State m_Next;

			/// <summary>
			/// If m_Next is set, the state switches again from inside its own Enter, which is how b
			/// hands over to c.
			/// </summary>
			public override void Enter( GameEntity entity )
			{
				m_Log.Add( "enter " + m_Name );
				if( m_Next != null )
				{
					entity.SetState( m_Next );
				}
			}

			public override void Update( GameEntity entity )
			{
				m_Log.Add( "update " + m_Name );
			}

			public override void Exit( GameEntity entity )
			{
				m_Log.Add( "exit " + m_Name );
			}
		}

		[Fact]
		public void ExitRunsBeforeEnterAndAnEnterMaySwitchAgain()
		{
			GameEntity entity = new GameObject( "entity" ).AddComponent<GameEntity>();
			// The entity already has a state before any SetState call, but that state is not a
			// LoggingState, so its exit never reaches the log.
			Assert.NotNull( entity.GetCurrentState() );

			List<string> log = new List<string>();
			LoggingState c = new LoggingState { m_Log = log, m_Name = "c" };
			LoggingState b = new LoggingState { m_Log = log, m_Name = "b", m_Next = c };
			LoggingState a = new LoggingState { m_Log = log, m_Name = "a" };

			entity.SetState( a );
			entity.SetState( b );
			Frames( 1 );

			// Setting a enters a. Setting b exits a and enters b, whose Enter switches to c, so b
			// exits and c enters. The frame then updates only c.
			Assert.Equal( new[] { "enter a", "exit a", "enter b", "exit b", "enter c", "update c" }, log );
			Assert.Same( c, entity.GetCurrentState() );
		}
	}
}
