using System;
using System.IO;
using UnityEngine;

namespace Host
{
	// The start: does the Unity player's part (see shared/DESIGN.md). Boots the game, then reads one command a line
	// from standard input (see Commands) and prints what the game does: its states, screens, scene, music and Debug.Log.
	//   dotnet run --project examples/Host [-- --save <folder>] [--cheats]
	public static class Program
	{
		public static int Main( string[] args )
		{
			string saveFolder = Path.Combine( Path.GetTempPath(), "FindingMonstersHost" );
			for( int i = 0; i < args.Length; i++ )
			{
				if( args[i] == "--save" && i + 1 < args.Length )
				{
					saveFolder = args[++i];
				}
				else if( args[i] == "--cheats" )
				{
					Boot.UseCheats = true;   // the testers' cheats (InDeviceCheats), off as shipped
				}
				else
				{
					Console.Error.WriteLine( "usage: Host [--save <folder>] [--cheats]" );
					return 2;
				}
			}

			StandIn.PersistentDataPath = Path.GetFullPath( saveFolder );
			StandIn.Reset();
			Console.WriteLine( "save folder: " + StandIn.PersistentDataPath );

			Boot.Create();
			Commands commands = new Commands( Console.Out );
			commands.Frames( 1 );

			bool echo = Console.IsInputRedirected;
			string line;
			while( ( line = Console.ReadLine() ) != null )
			{
				if( echo && line.Trim().Length > 0 )
				{
					Console.WriteLine( "> " + line.Trim() );
				}
				if( !commands.Run( line ) )
				{
					break;
				}
			}
			return 0;
		}
	}
}
