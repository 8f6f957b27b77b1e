using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// Store, ads, the coin guy's lottery, Play Games, analytics, the daily reward, the Clippy prompts,
/// quitting and suspending, each driven through the start program with typed commands.
/// </summary>
public class ServicesTests
{
	// Typed paths through the menus (screen points of the buttons the game shows).
	const string MENU = "wait 8";
	const string SHOP = "tap 640 307;wait 2";
	const string LEVELS = "tap 1222 360;wait 2";
	const string BACK = "tap 58 360;wait 2";
	const string ROUND = "tap 294 454;wait 6";
	const string STORE = "tap 1230 665;wait 2";

	static int coins( GameRun run )
	{
		return int.Parse( run.savedValue( "Coins" ) );
	}

	static string u( DateTime time )
	{
		return time.ToString( "u", CultureInfo.InvariantCulture );
	}

	[Fact]
	public void purchaseMarkedBoughtThroughBillingIsPaidAndRemovesAds()
	{
		// In-process: only the test's own call can mark a product bought in the billing stand-in.
		GameRun run = new GameRun( "Coins=20000", "RoundCount=4", "freeRewardC=1", "TutorialsRewarder=1" );
		string output = run.playInProcess( type => {
			type( string.Join( ";", MENU, SHOP, STORE ) );
			GoogleIAB.testMarkBought( "iap002v2" );
			type( "tap 640 469;wait 0.5" );
			Assert.NotNull( GameObject.Find( "CoinRain" ) );
			GoogleIAB.testMarkBought( "iap004" );
			type( "tap 74 665;wait 1;saved" );
			Assert.Equal( 20000 + 12500, coins( run ) );
			Assert.Equal( "1", run.savedValue( "Coindoubler" ) );
			Assert.Equal( "1", run.savedValue( "adsRemoved" ) );

			// The next start restores a booster that billing lists as owned.
			GameHost.start( run.dataDir );
			GoogleIAB.testMarkBought( "iap005" );
			type( "wait 3;saved" );
			Assert.Equal( "1", run.savedValue( "coinmagnet" ) );
		} );
		Assert.Contains( "[analytics] business USD 999 coinPack iap002v2 shop", output );
		Assert.Contains( "[analytics] business USD 499 coinDoubler iap004 shop", output );
	}

	[Fact]
	public void storeShowsItsPacksAndAnUnpaidPurchasePaysNothing()
	{
		GameRun run = new GameRun( "Coins=20000", "RoundCount=4", "freeRewardC=1", "TutorialsRewarder=1" );
		string output = run.play( MENU, SHOP, "screen", STORE, "screen",
			"tap 375 469;tap 640 469;tap 905 469;tap 74 665;wait 1;tap 285 665;wait 1;saved" );

		foreach ( string s in new[] { "button OpenStoreKit", "button BuyCoinDoubler", "button BuyCoinMagnet", "string 'Pick Coin Pack'",
			"button3d CoinPlatform1 BuyStoreItem", "button3d CoinPlatform2 BuyStoreItem", "button3d CoinPlatform3 BuyStoreItem" } ) {
			Assert.Contains( s, output );
		}
		Assert.Equal( 3, Regex.Matches( output, @"string '\$1\.99'" ).Count );
		foreach ( string id in new[] { "iap001", "iap002v2", "iap003", "iap004", "iap005" } ) {
			Assert.Contains( "[billing] purchaseProduct " + id + ": failed, not paid", output );
		}
		Assert.Equal( 20000, coins( run ) );
		Assert.Null( run.savedValue( "Coindoubler" ) );
		Assert.Null( run.savedValue( "coinmagnet" ) );
		Assert.Null( run.savedValue( "adsRemoved" ) );
	}

	[Theory]
	[InlineData( "RoundCount=3", 2 )]	// the startup ad, then the preroll queued on round 3 when the menu is left
	[InlineData( "RoundCount=4", 1 )]	// the startup ad only
	[InlineData( "RoundCount=3 adsRemoved=1", 0 )]
	public void advertsShowAtStartupAndOnLeavingTheMenuEveryThirdRound( string save, int shown )
	{
		GameRun run = new GameRun( save.Split( ' ' ) );
		string output = run.play( MENU, SHOP, LEVELS, BACK, BACK, SHOP );

		Assert.Equal( shown, output.Split( '\n' ).Count( l => l.StartsWith( "[ads]" ) && l.Contains( " shown" ) ) );
	}

	[Fact]
	public void firstLaunchShowsNoAdAndOnlySchedulesTheDailyReward()
	{
		GameRun run = new GameRun();
		string output = run.play( "wait 8", "saved" );

		Assert.DoesNotContain( " shown", output );
		Assert.Equal( u( DateTime.Today.AddDays( 1 ) ), run.savedValue( "NextRewardTime" ) );
		Assert.Null( run.savedValue( "DaysInARow" ) );
	}

	[Fact]
	public void coinGuyPlaysTheRewardedVideoAndTheLotteryPaysTheDigitsItStopsOn()
	{
		GameRun run = new GameRun( "Coins=20000", "RoundCount=4", "freeRewardC=1", "TutorialsRewarder=1" );
		string output = run.play( MENU, SHOP, LEVELS, BACK, BACK, "wait 2;screen;tap 531 11;wait 1.5",
			"tap 640 360;wait 0.3;tap 640 360;wait 0.3;tap 640 360;screen;wait 8;saved" );

		Assert.Contains( "button3d CoinManClippy OpenCoinGuyAdvert", output );
		Assert.Contains( "[ads] AdColony V4VC video shown", output );
		// The three reels are the digit strings on one row, hundreds on the left.
		string lastScreen = output.Substring( output.LastIndexOf( "state " ) );
		var reels = Regex.Matches( lastScreen, @"string '(\d)' at \((\d+), (\d+)\)" ).Cast<Match>()
			.GroupBy( m => m.Groups[3].Value ).Single( g => g.Count() == 3 ).OrderBy( m => int.Parse( m.Groups[2].Value ) );
		int shownNumber = int.Parse( string.Concat( reels.Select( m => m.Groups[1].Value ) ) );
		int lotteryPaid = coins( run ) - 20000 - 25;	// 25: AdColony's reward for the watched video
		if ( shownNumber == 0 ) {
			Assert.Contains( lotteryPaid, new[] { 1, 10, 100 } );	// a 000 roll is raised
		} else {
			Assert.Equal( shownNumber, lotteryPaid );
		}
	}

	[Fact]
	public void playGamesSignsInFromTheMenuUnlocksModesAndTakesTheScore()
	{
		GameRun run = new GameRun( "Coins=20000", "RoundCount=2", "gpg_auth=1" );
		string output = run.play( MENU, "screen;tap 635 55;wait 1;screen;tap 969 452;wait 0.5;tap 287 423;wait 0.5",
			SHOP, LEVELS, "tap 813 454;wait 1;answer BUY;wait 1", ROUND, "wait 74" );

		Assert.Contains( "button GSigninPressed", output );
		Assert.Contains( "[playgames] authenticate", output );
		Assert.Contains( "button GPGSShowLeaderBoard", output );
		Assert.Contains( "[playgames] showAchievements", output );
		Assert.Contains( "[playgames] showLeaderboard YOUR_LEADERBOARD_ID", output );
		Assert.Contains( "[playgames] unlockAchievement YOUR_ACHIEVEMENT_ID_POINTLESS_JOB", output );
		Assert.Contains( "[playgames] submitScore YOUR_LEADERBOARD_ID 0", output );
		Assert.Equal( "0", run.savedValue( "gpg_auth" ) );

		// After a round, the next start signs in by itself.
		Assert.Contains( "[playgames] authenticate", run.play( "wait 2" ) );
	}

	[Fact]
	public void analyticsGetsTheStoreRoundAndResultEvents()
	{
		GameRun run = new GameRun( "Coins=20000", "RoundCount=2" );
		string output = run.play( MENU, SHOP, STORE, "tap 640 64;wait 1", LEVELS, ROUND, "wait 74" );

		Assert.Contains( "[analytics] design Monetization: Visited coin store", output );
		Assert.Contains( "[analytics] design RoundData: Played Vanilla", output );
		Assert.Contains( "[analytics] design Progress: Played game 3", output );
		Assert.Contains( "[analytics] design results:score per play:UiInflatableBat = 0", output );
		Assert.Contains( "[analytics] design results:coins per play:UiInflatableBat = 0", output );
	}

	[Fact]
	public void dailyRewardIsPaidOnTheMenuOnceADay()
	{
		DateTime now = DateTime.Now;
		GameRun run = new GameRun( "Coins=20000", "RoundCount=3", "freeRewardC=1", "TutorialsRewarder=1", "DaysInARow=4",
			"NextRewardTime=" + u( now.Date ), "LastRewardTime=" + u( now.AddDays( -1 ) ) );
		string output = run.play( "wait 5;screen;wait 1;screen;saved" );

		int paid = coins( run ) - 20000;
		if ( now.DayOfWeek == DayOfWeek.Friday ) {
			Assert.Equal( 1500, paid );
			Assert.Contains( "'Friday Party!\\n$1500'", output );
		} else {
			Assert.Contains( paid, Constants.DAILY_REWARD_AMOUNTS );
			Assert.Contains( "'Daily Reward\\n$" + paid + "'", output );
		}
		Assert.Equal( "5", run.savedValue( "DaysInARow" ) );
		Assert.Equal( u( now.Date.AddDays( 1 ) ), run.savedValue( "NextRewardTime" ) );
		Assert.StartsWith( now.ToString( "yyyy-MM-dd" ), run.savedValue( "LastRewardTime" ) );

		// No second reward the same day.
		run.play( "wait 6;saved" );
		Assert.Equal( 20000 + paid, coins( run ) );
		Assert.Equal( "5", run.savedValue( "DaysInARow" ) );
	}

	[Fact]
	public void dailyStreakStartsAgainAfterAMissedDay()
	{
		DateTime now = DateTime.Now;
		GameRun run = new GameRun( "RoundCount=3", "DaysInARow=4", "NextRewardTime=" + u( now.Date.AddDays( -1 ) ),
			"LastRewardTime=" + u( now.AddDays( -2 ) ) );
		run.play( "wait 6;saved" );

		Assert.Equal( "1", run.savedValue( "DaysInARow" ) );
	}

	[Theory]
	[InlineData( "visitedFacebook=0", "OpenFacebook", "http://www.facebook.com/pages/", "visitedFacebook" )]
	[InlineData( "visitedFacebook=1", "Show", "http://play.google.com/store/apps/details?id=", "visitedPromo" )]
	public void clippyAfterAnOddRoundOpensFacebookThenThePromotedGame( string visited, string clippyEvent, string url, string savedKey )
	{
		GameRun run = new GameRun( "RoundCount=2", visited );
		// A round started and quit through the pause menu, then the prompt two seconds into the menu.
		string output = run.play( MENU, SHOP, LEVELS, ROUND, "tap 1227 667;wait 1;tap 772 360;wait 4;screen;tap 531 11;wait 1;saved" );

		Assert.Contains( "button3d Clippy " + clippyEvent, output );
		Assert.Contains( "[url] " + url, output );
		Assert.Equal( "1", run.savedValue( savedKey ) );
	}

	[Fact]
	public void backOnTheMenuAsksToQuitAndOnlyQuitEndsTheProgram()
	{
		GameRun run = new GameRun( "RoundCount=3" );
		string output = run.play( MENU, "back;wait 1;answer cancel;wait 1;back;wait 1;answer Quit;screen" );

		Assert.Equal( 2, Regex.Matches( output, Regex.Escape( "[dialog] Quit the game | Are you sure? | [Quit] [Cancel]" ) ).Count );
		Assert.DoesNotContain( "state ", output );	// the program ended before the screen command
	}

	[Fact]
	public void suspendFlushesSavesAndPausesTheRoundAndResumeRunsTheChecksAgain()
	{
		GameRun run = new GameRun( "RoundCount=2", "ofs=4" );
		// The store dialog of the first-person card counts a visit (ofs 5); the resume after it unlocks.
		string output = run.play( MENU, SHOP, LEVELS, "tap 986 454;wait 1;answer Open store;pause;resume;wait 1", ROUND, "pause;screen" );

		Assert.Contains( "[analytics] design Virality: Unlocked fps mode", output );
		Assert.Equal( "1", run.savedValue( "fps" ) );
		Assert.NotNull( run.savedValue( "LastRewardTime" ) );	// written only by the daily check on resume here
		Assert.Contains( "button Resume", output );
		// RoundCount is raised after the round's state was saved: only the suspend wrote it.
		Assert.Equal( "3", run.savedValue( "RoundCount" ) );
	}
}
