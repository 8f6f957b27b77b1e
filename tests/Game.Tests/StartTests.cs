/*
 * Starts the game twice from one GameRun: the first launch goes from the splash into the lesson,
 * and a second start keeps the saved values and opens the menu instead.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void firstLaunchEntersSplashAndLeavesItForTheLesson()
	{
		GameRun run = new GameRun();
		string output = run.play( "screen", "wait 6", "screen" );

		Assert.Contains( "state Splash", output );
		Assert.Contains( "state Game", output );
		Assert.Contains( "string 'WALK'", output );
		Assert.Equal( "1", run.savedValue( "boots" ) );
	}

	[Fact]
	public void aRestartKeepsTheSavedValuesAndGoesToTheMenu()
	{
		GameRun run = new GameRun();
		run.play( "wait 6" );
		// The same run keeps its saved data, so this start sees boots at 1 and raises it to 2.
		string output = run.play( "wait 8", "screen" );

		Assert.Contains( "state Menu", output );
		Assert.Equal( "2", run.savedValue( "boots" ) );
		Assert.Equal( "1", run.savedValue( "RoundCount" ) );
	}
}
