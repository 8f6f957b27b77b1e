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
		Assert.Equal( "1", run.savedValue( "boots" ) );
	}
}
