using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game and runs the commands read from standard input, or from the file named on the
/// command line, one a line: Host [--data DIR] [COMMAND_FILE].
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		string dataDir = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ), ".game-host-data" );
		string commandFile = null;
		for ( int i = 0; i < args.Length; i++ ) {
			if ( args[i] == "--data" && i + 1 < args.Length ) {
				dataDir = args[++i];
			} else if ( commandFile == null && !args[i].StartsWith( "--" ) ) {
				commandFile = args[i];
			} else {
				Console.Error.WriteLine( "usage: Host [--data DIR] [COMMAND_FILE]" );
				return 2;
			}
		}

		TextReader input = commandFile != null ? new StreamReader( commandFile ) : Console.In;
		GameHost.start( dataDir );
		string line;
		while ( ( line = input.ReadLine() ) != null ) {
			if ( !GameHost.command( line, Console.Out ) ) break;
		}
		// The engine writes the saved values when the application quits.
		PlayerPrefs.Save();
		return 0;
	}
}
