using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The menu, the gear shop's three tabs, the level selection and the free booster run, each driven
/// through the start program with typed commands.
/// </summary>
public class MenuShopTests
{
	// Typed paths (screen points of the buttons the game shows); a save after round 2 skips the
	// shop's first-round lesson.
	const string SHOP = "wait 2;tap 640 307;wait 2";
	const string LEVELS = SHOP + ";tap 1222 360;wait 2";
	const string NORMAL = "tap 294 454;wait 1";

	/// <summary>A save past the first round whose one-time gifts are paid, with the given values.</summary>
	static GameRun seeded( params string[] values )
	{
		return new GameRun( values.Concat( new[] { "freeRewardC=1", "TutorialsRewarder=1" } ).ToArray() );
	}

	/// <summary>The key's value in each `saved` of the output, in order.</summary>
	static string[] values( string output, string key )
	{
		return Regex.Matches( output, "^" + key + " = (.*)$", RegexOptions.Multiline ).Select( m => m.Groups[1].Value ).ToArray();
	}

	[Fact]
	public void menuShowsRecordAndLastResultAndPaysEachGiftWithOneNoticeAtATime()
	{
		// The daily reward is due too, so two notices queue up.
		GameRun run = new GameRun( "RoundCount=1", "HighScore=5678", "LastScore=1234", "LastCoins=77",
			"NextRewardTime=" + DateTime.Today.ToString( "u", CultureInfo.InvariantCulture ) );
		string[] shown = GameRun.screens( run.play( "wait 3;screen;saved;wait 5;screen;saved" ) );

		foreach ( string s in new[] { "string '5678' at (302, 342)", "string '1234' at (978, 342)", "button DiscButtonRelease",
			"button LeaderboardsScreenButtonPress", "button AchievementsScreenButtonPress" } ) {
			Assert.Contains( s, shown[0] );
		}
		Assert.DoesNotContain( "'$77'", shown[0] );
		Match daily = Regex.Match( shown[0], @"'(Daily Reward|Friday Party!)\\n\$(\d+)'" );
		Assert.True( daily.Success );
		Assert.DoesNotContain( "TUTORIAL", shown[0] );
		// The 2,500 gift is paid on entry; the lesson's 250 waits for its own notice.
		int coins = int.Parse( values( shown[0], "Coins" )[0] );
		Assert.Equal( 2500 + int.Parse( daily.Groups[2].Value ), coins );
		Assert.Equal( "1", values( shown[0], "TutorialsRewarder" )[0] );

		Assert.Contains( "string 'TUTORIAL COMPLETED\\n$250 BONUS'", shown[1] );
		Assert.DoesNotContain( daily.Value, shown[1] );
		Assert.Contains( "string '$77' at (978, 342)", shown[1] );
		Assert.Equal( coins + 250, int.Parse( run.savedValue( "Coins" ) ) );
		Assert.Equal( "1", run.savedValue( "freeRewardC" ) );
	}

	[Fact]
	public void buyingAWeaponTakesItsPriceSavesItOwnedAndEquipsIt()
	{
		GameRun run = seeded( "RoundCount=2", "Coins=2750" );
		string output = run.play( SHOP + ";tap 426 551;wait 1;answer BUY;wait 1;saved;tap 378 551;wait 1;saved" );

		Assert.Equal( new[] { "UiBat", "UiInflatableBat" }, values( output, "WeaponName" ) );
		Assert.Equal( new[] { "1", "0" }, values( output, "WeaponLevels" ) );
		Assert.Equal( "1", run.savedValue( "UiBat" ) );
		Assert.Equal( "2000", run.savedValue( "Coins" ) );
	}

	[Theory]
	[InlineData( 1504, false )]	// the equipped bat's activation price (5) is held back
	[InlineData( 1505, true )]	// a price equal to what is left passes
	public void balanceCheckHoldsBackTheEquippedWeaponsActivationPrice( int coins, bool opens )
	{
		GameRun run = seeded( "RoundCount=2", "Coins=" + coins, "UiBat=2", "WeaponLevels=1", "WeaponName=UiBat" );
		string output = run.play( SHOP + ";screen;tap 474 551;wait 1;saved" );

		Assert.Contains( "string '" + ( coins - 5 ) + "' at (1180, 683)", output );
		Assert.Equal( opens, output.Contains( "[dialog] Are you sure? | Do you want to buy the Golf Club for 1500 Coins?" ) );
		Assert.Equal( coins.ToString(), run.savedValue( "Coins" ) );
	}

	[Fact]
	public void anUpgradeRisesALevelAPurchaseUpToItsMaximumAndCancelBuysNothing()
	{
		GameRun run = seeded( "RoundCount=2", "Coins=1600" );
		string buy = ";tap 428 593;wait 1;answer BUY;wait 1";
		string[] shown = GameRun.screens( run.play( SHOP + ";tap 640 445;wait 1;screen" + buy + buy + buy +
			";tap 428 593;wait 1;screen;tap 852 593;wait 1;answer Cancel;wait 1;saved" ) );

		Assert.Contains( "string 'LEVEL 1/4' at (428, 514)", shown[0] );
		Assert.Contains( "button3d UiSuperSize UpgradeButtonPressed(0)", shown[0] );
		foreach ( string price in new[] { "200", "400", "800" } ) {
			Assert.Single( Regex.Matches( shown[0], Regex.Escape( "[dialog] Upgrade for " + price + "? | Upgrading adds 1.00 seconds to Super Size." ) ) );
		}
		// At the top the price and the button are gone: a fourth touch opens nothing.
		Assert.Contains( "string 'LEVEL 4/4' at (428, 514)", shown[1] );
		Assert.DoesNotContain( "button3d UiSuperSize", shown[1] );
		Assert.Contains( "[dialog] pressed [Cancel]: Upgrade for 200?", shown[1] );
		Assert.Equal( "3", run.savedValue( "UiSuperSize" ) );
		Assert.Null( run.savedValue( "UiWaterCooler" ) );
		Assert.Equal( "200", run.savedValue( "Coins" ) );
	}

	[Fact]
	public void aHatIsBoughtWornAndTakenOffByTouchingItAgain()
	{
		GameRun run = seeded( "RoundCount=2", "Coins=1500" );
		string hat = ";tap 429 572;wait 1";
		string output = run.play( SHOP + ";tap 786 445;wait 1" + hat + ";answer BUY;wait 1;saved" + hat + ";saved;tap 841 572;wait 1" + hat + ";saved" );

		Assert.Contains( "[dialog] Buy for 1000? | Football helmet (visual effect only)", output );
		Assert.Equal( new[] { "Football", "", "Football" }, values( output, "AcessoryName" ) );
		Assert.Equal( "1", run.savedValue( "Football" ) );
		// The Santa hat (7500) is out of reach: no dialog, nothing taken.
		Assert.DoesNotContain( "Santa hat", output );
		Assert.Null( run.savedValue( "Santa" ) );
		Assert.Equal( "500", run.savedValue( "Coins" ) );
	}

	[Fact]
	public void lockedModesShowTheirPriceAndUnlockForItToStartTheirRound()
	{
		GameRun run = seeded( "RoundCount=2", "Coins=10000" );
		string[] shown = GameRun.screens( run.play( LEVELS + ";screen;tap 467 454;wait 1;answer BUY;wait 1;tap 640 454;wait 1;screen;" +
			"back;wait 2;screen;tap 1222 360;wait 2;tap 467 454;wait 5;screen;saved" ) );

		foreach ( string tag in new[] { "'$10000' at (467", "'$15000' at (640", "'$5000' at (813", "'GET FREE' at (986" } ) {
			Assert.Contains( "string " + tag, shown[0] );
		}
		// The five cards are centred on the 1280-wide screen: the first at 294, the last at 986.
		Assert.Matches( @"button3d \w+ action at \(294, 454\)", shown[0] );
		Assert.Contains( "[dialog] Unlock for 10000 Coins? | Printer Jam: 60 seconds to smash as many printers as you can!", shown[0] );
		// Unlocked, the tag is gone; the car (15000) is out of reach and opens no dialog.
		Assert.StartsWith( "LevelSelection", shown[1] );
		Assert.DoesNotContain( "'$10000'", shown[1] );
		Assert.Contains( "string '$15000'", shown[1] );
		Assert.DoesNotContain( "Unlock for 15000", shown[1] );
		Assert.StartsWith( "Shop", shown[2] );
		Assert.StartsWith( "Game", shown[3] );
		Assert.Contains( "object ob_printer_jam", shown[3] );
		Assert.Equal( "1", run.savedValue( "gameModeUnlocked3" ) );
		Assert.Null( run.savedValue( "gameModeUnlocked4" ) );
		Assert.Equal( "0", run.savedValue( "Coins" ) );
	}

	[Theory]
	[InlineData( "RoundCount=4", "Game" )]
	[InlineData( "RoundCount=15", "FreeTrialDisplay" )]
	[InlineData( "RoundCount=5 coinmagnet=1", "Game" )]
	[InlineData( "RoundCount=20 Coindoubler=1", "Game" )]
	[InlineData( "RoundCount=20 coinmagnet=1", "FreeTrialDisplay" )]
	public void normalStartsTheRoundUnlessAFreeRunOfAMissingBoosterIsDue( string save, string state )
	{
		string output = seeded( save.Split( ' ' ) ).play( LEVELS + ";" + NORMAL + ";screen" );

		Assert.StartsWith( state, GameRun.screens( output ).Last() );
	}

	[Theory]
	[InlineData( 5, "coinmagne_FREE", "Coindoubler_free", "Free coin magnet run" )]
	[InlineData( 10, "Coindoubler_free", "coinmagne_FREE", "Free coin doubler run" )]
	public void freeRunGrantsItsBoosterForTheNextRoundOnly( int rounds, string grant, string other, string title )
	{
		GameRun run = seeded( "RoundCount=" + rounds );
		string output = run.play( LEVELS + ";" + NORMAL + ";screen;saved;back;wait 1;screen;saved;" +
			NORMAL + ";tap 640 96;wait 3;screen;saved;wait 62;screen;saved" );
		string[] shown = GameRun.screens( output );

		Assert.StartsWith( "FreeTrialDisplay", shown[0] );
		Assert.Contains( "string '" + title + "'", shown[0] );
		Assert.StartsWith( "LevelSelection", shown[1] );
		Assert.StartsWith( "Game", shown[2] );
		Assert.StartsWith( "Menu", shown[3] );
		// Granted on the offer, dropped on the way back, granted again for the round, dropped at its end.
		Assert.Equal( new[] { "1", "0", "1", "0" }, values( output, grant ) );
		Assert.All( values( output, other ), v => Assert.Equal( "0", v ) );
	}

	[Fact]
	public void choosingAFreeWeaponAfterTheBatShowsTheWholeBalanceAgain()
	{
		GameRun run = seeded( "RoundCount=2", "Coins=1600", "UiBat=2", "WeaponLevels=1", "WeaponName=UiBat" );
		string[] shown = GameRun.screens( run.play( SHOP + ";screen;tap 378 551;wait 1;screen" ) );

		Assert.Contains( "string '1595' at (1180, 683)", shown[0] );
		Assert.Contains( "string '1600' at (1180, 683)", shown[1] );
	}
}
