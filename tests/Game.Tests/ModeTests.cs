using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game modes of the level selection, each played through the start program from a save of a
/// player past the lesson (fourth round).
/// </summary>
public class ModeTests
{
	// Menu → disc → shop → go: the level selection with its cards.
	static readonly string[] toLevelSelection = { "wait 8", "tap 640 307", "wait 3", "tap 1222 360", "wait 3" };
	const string printerJamCard = "tap 467 454", carCard = "tap 640 454", pointlessCard = "tap 813 454", fpsCard = "tap 986 454";
	const string attack = "tap 1000 300";

	static GameRun seeded( params string[] values )
	{
		return new GameRun( values.Concat( new[] { "Coins=40000", "RoundCount=3" } ).ToArray() );
	}

	static string[] concat( params string[][] parts )
	{
		return parts.SelectMany( p => p ).ToArray();
	}

	static string play( GameRun run, params string[] commands )
	{
		return run.play( concat( toLevelSelection, commands ) );
	}

	static float savedFloat( GameRun run, string key )
	{
		return float.Parse( run.savedValue( key ), CultureInfo.InvariantCulture );
	}

	static readonly string[] destroyCar = { carCard, "wait 6", "screen", attack, "wait 1", attack, "wait 1", attack, "wait 1", "screen", "wait 4", "screen" };

	[Fact]
	public void pointlessHasNoTimerOrScoreAndEndsOnlyFromThePauseScreen()
	{
		GameRun run = seeded();
		string[] s = GameRun.screens( play( run, pointlessCard, "wait 1", "answer BUY", "wait 1", pointlessCard,
			"wait 6", attack, "wait 1", attack, "wait 70", "screen", "tap 1227 667", "wait 1", "tap 772 360", "wait 3", "screen" ) );

		Assert.StartsWith( "Game", s[0] );
		Assert.DoesNotContain( "string '", s[0] );
		Assert.StartsWith( "Menu", s[1] );
		Assert.Equal( "1", run.savedValue( "gameModeUnlocked2" ) );
		Assert.Equal( "0", run.savedValue( "LastScore" ) );
		Assert.Null( run.savedValue( "HighScore" ) );
	}

	[Fact]
	public void printerJamSpawnsWavesForSixtySecondsAndKeepsHiJam()
	{
		GameRun run = seeded();
		string[] s = GameRun.screens( play( run, printerJamCard, "wait 1", "answer BUY", "wait 1", printerJamCard, "wait 1.2", "screen",
			"wait 5", attack, "wait 1", attack, "wait 1", attack, "wait 50", "screen", "wait 10", "screen" ) );

		Assert.Contains( "'DESTROY PRINTERS'", s[0] );
		Assert.StartsWith( "Game", s[1] );
		Assert.StartsWith( "Menu", s[2] );
		// Each wave is two printers of 1000; a second wave comes only when the first is destroyed.
		Assert.True( int.Parse( run.savedValue( "hi_jam" ) ) >= 4000 );
		Assert.Equal( run.savedValue( "LastScore" ), run.savedValue( "hi_jam" ) );
	}

	[Fact]
	public void bonusCarEndsWhenEveryPartIsDestroyed()
	{
		GameRun run = seeded();
		string[] s = GameRun.screens( play( run, concat( new[] { carCard, "wait 1", "answer BUY", "wait 1" }, destroyCar ) ) );

		Assert.Contains( "'0/6'", s[0] );
		Assert.Contains( "'DESTROYED IN ", s[1] );
		Assert.StartsWith( "Menu", s[2] );
		Assert.True( savedFloat( run, "last_time" ) > 0f );
		Assert.Equal( run.savedValue( "last_time" ), run.savedValue( "hi_car" ) );
	}

	[Fact]
	public void carRecordIsKeptOnlyWhenLower()
	{
		GameRun slower = seeded( "gameModeUnlocked4=1", "hi_car=999" );
		play( slower, destroyCar );
		Assert.Equal( slower.savedValue( "last_time" ), slower.savedValue( "hi_car" ) );

		GameRun faster = seeded( "gameModeUnlocked4=1", "hi_car=1" );
		play( faster, destroyCar );
		Assert.True( savedFloat( faster, "last_time" ) > 1f );
		Assert.Equal( 1f, savedFloat( faster, "hi_car" ) );
	}

	[Fact]
	public void fpsUnlocksWhenTheStoreVisitCountPassesFour()
	{
		GameRun run = seeded( "ofs=3" );
		string[] twoVisits = { fpsCard, "wait 1", "answer Open store", "wait 1", fpsCard, "wait 1", "answer Open store", "wait 1", "pause", "resume", "wait 1", "screen" };

		// A visit counts once per run of the program, and a count of 4 is not enough.
		string[] s = GameRun.screens( play( run, twoVisits ) );
		Assert.Equal( "4", run.savedValue( "ofs" ) );
		Assert.Null( run.savedValue( "fps" ) );
		Assert.Contains( "'GET FREE'", s[^1] );

		// The fifth visit, checked again on resume, unlocks the card, which then starts a round.
		s = GameRun.screens( play( run, concat( twoVisits, new[] { fpsCard, "wait 1", "screen" } ) ) );
		Assert.DoesNotContain( "'GET FREE'", s[^2] );
		Assert.StartsWith( "Game", s[^1] );
		Assert.Equal( "5", run.savedValue( "ofs" ) );
		Assert.Equal( "1", run.savedValue( "fps" ) );
	}

	[Fact]
	public void fpsCardStartsANormalRoundInFirstPerson()
	{
		GameRun run = seeded( "fps=1" );
		string[] s = GameRun.screens( play( run, fpsCard, "wait 6", "screen", "wait 62", "screen" ) );

		// The camera sits at the character's head, looking ahead at the room's raised first-person
		// walls; the character itself is out of view.
		Assert.StartsWith( "Game", s[0] );
		Assert.Contains( "'0:5", s[0] );
		Assert.DoesNotContain( "object Character0", s[0] );
		Assert.Contains( "object FpsWall", s[0] );
		Assert.StartsWith( "Menu", s[1] );
		Assert.Equal( "0", run.savedValue( "LastScore" ) );
	}

	[Fact]
	public void aSizeBonusEndingInAModeRoundKeepsTheModesLowerDamage()
	{
		// In-process, to reach the character's weapon; the bonus starts as its pickup starts it.
		seeded( "gameModeUnlocked2=1" ).playInProcess( type => {
			type( string.Join( ";", concat( toLevelSelection, new[] { pointlessCard, "wait 6" } ) ) );
			Weapon weapon = GameObject.Find( "Character0" ).GetComponentInChildren<Weapon>();
			Assert.Equal( 0.8f, weapon.damageMultiplier );
			PowerupSize.StartPowerUp();
			type( "wait 1" );
			Assert.Equal( 3f, weapon.damageMultiplier );
			type( "wait 5" );
			Assert.Equal( 0.8f, weapon.damageMultiplier );
		} );
	}

	[Fact]
	public void aCarRecordPlaysItsFanfareOnce()
	{
		// In-process, to count the fanfare's post-it effects once the menu shows the time.
		seeded( "gameModeUnlocked4=1" ).playInProcess( type => {
			type( string.Join( ";", concat( toLevelSelection, destroyCar, new[] { "wait 2" } ) ) );
			Assert.Single( UnityEngine.Object.FindObjectsOfType( typeof( GameObject ) ), o => o.name == "PostIt" );
		} );
	}
}
