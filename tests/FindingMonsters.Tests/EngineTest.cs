using System;
using System.IO;
using UnityEngine;

namespace FindingMonsters.Tests
{
	// Each test starts from an empty engine world with an empty save folder
	public abstract class EngineTest
	{
		protected EngineTest()
		{
			StandIn.PersistentDataPath = Path.Combine( Path.GetTempPath(), "FindingMonstersTests", Guid.NewGuid().ToString( "N" ) );
			StandIn.Reset();
		}

		protected static void Frames( int count, float deltaTime = 0.1f )
		{
			for( int i = 0; i < count; i++ )
			{
				StandIn.Frame( deltaTime );
			}
		}
	}
}
