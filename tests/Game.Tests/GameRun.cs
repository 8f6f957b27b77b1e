using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Runs the start program (host/) in its own process, as a player would: a data folder, typed
/// commands on standard input, everything it prints returned. Each run is a fresh program start, so
/// no game state leaks from one test into the next, and a data folder can be started again to see
/// what a restart keeps.
/// </summary>
public class GameRun
{
	public readonly string dataDir;
	public string output { get; private set; } = "";

	/// <summary>A fresh data folder, holding the given "key=value" saves (as SaveManager keeps them, as text).</summary>
	public GameRun( params string[] savedValues )
	{
		dataDir = Path.Combine( Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( dataDir );
		if ( savedValues.Length == 0 ) return;
		List<string> entries = new List<string>();
		foreach ( string keyValue in savedValues ) {
			string[] pair = keyValue.Split( '=', 2 );
			entries.Add( JsonSerializer.Serialize( pair[0] ) + ": { \"string\": " + JsonSerializer.Serialize( pair[1] ) + " }" );
		}
		File.WriteAllText( Path.Combine( dataDir, "prefs.json" ), "{ " + string.Join( ", ", entries ) + " }" );
	}

	/// <summary>
	/// Starts the program on this data folder and types the commands (a string may hold several,
	/// separated by ';'); returns its output.
	/// </summary>
	public string play( params string[] commands )
	{
		string hostDll = Path.Combine( AppContext.BaseDirectory, "Host.dll" );
		ProcessStartInfo info = new ProcessStartInfo( "dotnet" ) {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.ArgumentList.Add( hostDll );
		info.ArgumentList.Add( "--data" );
		info.ArgumentList.Add( dataDir );
		using ( Process process = Process.Start( info ) ) {
			System.Threading.Tasks.Task<string> stdout = process.StandardOutput.ReadToEndAsync();
			System.Threading.Tasks.Task<string> stderr = process.StandardError.ReadToEndAsync();
			foreach ( string command in commands ) {
				foreach ( string line in command.Split( ';' ) ) process.StandardInput.WriteLine( line );
			}
			process.StandardInput.WriteLine( "quit" );
			process.StandardInput.Close();
			if ( !process.WaitForExit( 300000 ) ) {
				process.Kill( true );
				throw new TimeoutException( "the program did not end" );
			}
			output = stdout.Result + stderr.Result;
		}
		Assert.DoesNotContain( "Exception", output );
		return output;
	}

	/// <summary>
	/// Starts the program in this process instead, so the test can reach the game's objects, and
	/// runs the body with a way to type commands (';' separated); returns everything logged.
	/// </summary>
	public string playInProcess( Action<Action<string>> body )
	{
		StringWriter output = new StringWriter();
		Action<string> log = UnityEngine.Engine.log;
		UnityEngine.Engine.log = output.WriteLine;
		try {
			GameHost.start( dataDir );
			body( commands => { foreach ( string line in commands.Split( ';' ) ) GameHost.command( line, output ); } );
		} finally {
			UnityEngine.Engine.log = log;
		}
		this.output = output.ToString();
		Assert.DoesNotContain( "Exception", this.output );
		return this.output;
	}

	/// <summary>The values the game has written to storage.</summary>
	public Dictionary<string, string> saved()
	{
		return GameHost.savedValues( dataDir );
	}

	/// <summary>Each `screen` of an output, from its state line on, in order.</summary>
	public static string[] screens( string output )
	{
		return ( "\n" + output ).Split( "\nstate " )[1..];
	}

	public string savedValue( string key )
	{
		string value;
		return saved().TryGetValue( key, out value ) ? value : null;
	}
}
