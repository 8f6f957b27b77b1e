using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a round through the start program: the first-launch lesson, the 60-second round and its
/// end, the pause screen and first-person view. The lesson always leads into the same first room,
/// so the moves below smash the same props every time.
/// </summary>
public class RoundTests
{
	const string hit = "tap 1070 150;wait 0.6";

	// Up-left on the stick walks straight ahead into the room.
	static string walk( string seconds )
	{
		return "down 221 158;move 201 178;wait " + seconds + ";up";
	}

	static string hits( int n )
	{
		return string.Join( ";", Enumerable.Repeat( hit, n ) );
	}

	// First launch: splash, the lesson's steps (one screen each), the countdown and the running round.
	static readonly string lesson = "wait 6;screen;" + walk( "0.1" ) + ";wait 0.5;screen;tap 1070 150;wait 0.6;screen;" + hits( 2 )
		+ ";" + walk( "0.35" ) + ";wait 0.1;" + hits( 2 ) + ";screen;wait 2;screen;wait 3;screen;wait 3;screen";
	static readonly string toRound = lesson.Replace( ";screen", "" );
	// Room 1: the monitor (300) and the file cabinet (250), then the water cooler, whose swing also
	// breaks the copier and the door into room 2.
	static readonly string room1 = walk( "0.4" ) + ";wait 0.2;tap 1070 150;wait 0.6;tap 1070 150;wait 0.3;screen;wait 0.3;" + hits( 2 );
	static readonly string cooler = walk( "0.3" ) + ";wait 0.2;" + hits( 2 ) + ";screen;" + hit + ";screen";
	static readonly string door = "tap 1070 150;wait 0.3;screen;wait 0.3;" + walk( "0.15" ) + ";wait 0.2;" + hits( 4 );
	static readonly string intoRoom2 = walk( "0.5" ) + ";wait 0.2;screen";

	[Fact]
	public void firstLaunchPlaysTheLessonThenATimedRoundAndSavesItsResult()
	{
		GameRun run = new GameRun();
		string room2And3 = hits( 4 ) + ";" + walk( "0.3" ) + ";wait 0.2;" + hits( 4 ) + ";" + walk( "0.15" ) + ";wait 0.2;" + hits( 4 )
			+ ";down 221 158;move 201 178;wait 0.3;screen;up;wait 0.5";
		string[] s = GameRun.screens( run.play( lesson, room1, cooler, door, intoRoom2, room2And3,
			"wait 30;screen;wait 16.75;screen;wait 3.25;screen;wait 5;screen" ) );

		// The lesson: walk, smash (the monitor and file cabinet are marked), the door, then a round.
		Assert.Contains( "'WALK'", s[0] );
		Assert.Contains( "'SMASH'", s[1] );
		Assert.Contains( "'SMASH YOUR WORKSPACE'", s[2] );
		Assert.Contains( "object TutorialArrow", s[2] );
		Assert.Contains( "'SMASH THE DOOR'", s[3] );
		Assert.Contains( "'LESSON COMPLETED'", s[4] );
		Assert.Contains( "'GET READY'", s[5] );
		Assert.Contains( "'1:00'", s[5] );
		Assert.Contains( "string '0' at (37, 355)", s[5] );
		Assert.Contains( "'0:58'", s[6] );
		Assert.Contains( "button Pause", s[6] );

		// A smashed prop floats its score; the water cooler adds 5 s to the clock.
		Assert.Matches( @"string '300' at \((?!37, 355\))", s[7] );
		Assert.Contains( "'0:53'", s[8] );
		Assert.Contains( "'+5 seconds'", s[9] );
		Assert.Contains( "'0:58'", s[9] );
		// The broken door opens room 2 (×1.1: the copier's 5000 scores 5500) and drops a coin.
		Assert.Contains( "'Room 2'", s[10] );
		Assert.Contains( "'1.1x'", s[10] );
		Assert.Matches( @"string '5500' at \((?!37, 355\))", s[10] );
		Assert.Contains( "object Coin(Clone)", s[10] );
		Assert.Contains( "'$25'", s[11] );
		// Room 3 (×1.2) holds the freeze power-up, which holds the clock for 3 s.
		Assert.Contains( "'Room 3'", s[12] );
		Assert.Contains( "'1.2x'", s[12] );
		Assert.Contains( "'FREEZE TIME'", s[12] );
		Assert.Contains( "'0:45'", s[12] );
		Assert.Contains( "'0:17'", s[13] );

		// Time is up: back to the menu, where the result rolls up and then the new record shows.
		Assert.Contains( "'TIME IS UP'", s[14] );
		Assert.StartsWith( "Menu", s[15] );
		Assert.Contains( "string '0' at (302, 342)", s[15] );
		Assert.Contains( "string '13055' at (302, 342)", s[16] );
		Assert.Contains( "string '13055' at (978, 342)", s[16] );
		Assert.Equal( "13055", run.savedValue( "LastScore" ) );
		Assert.Equal( "13055", run.savedValue( "HighScore" ) );
		Assert.Equal( "25", run.savedValue( "LastCoins" ) );
		Assert.Equal( "25", run.savedValue( "TotalCoins" ) );
		// The first menu's 2500 gift and the lesson's 250 bonus, plus the round's coin.
		Assert.Equal( "2775", run.savedValue( "Coins" ) );
		Assert.Equal( "1", run.savedValue( "RoundCount" ) );
	}

	[Fact]
	public void anUpgradedCoolerAddsMoreTimeAndALowerScoreKeepsTheHighScore()
	{
		GameRun run = new GameRun( "HighScore=1000", "UiWaterCooler=4" );
		string[] s = GameRun.screens( run.play( toRound, room1, cooler, "wait 66;screen" ) );

		// Level 4 adds 4 × 0.25 s to the cooler's 5 s.
		Assert.Contains( "'0:53'", s[^3] );
		Assert.Contains( "'+6 seconds'", s[^2] );
		Assert.Contains( "'0:59'", s[^2] );
		Assert.StartsWith( "Menu", s[^1] );
		Assert.Contains( "string '1000' at (302, 342)", s[^1] );
		Assert.Contains( "string '950' at (978, 342)", s[^1] );
		Assert.Equal( "950", run.savedValue( "LastScore" ) );
		Assert.Equal( "1000", run.savedValue( "HighScore" ) );
	}

	[Fact]
	public void thePauseScreenHoldsTheClockSwitchesSoundResumesAndRestarts()
	{
		GameRun run = new GameRun();
		string output = run.play( toRound, "tap 1227 667;wait 0.5;screen;wait 2;screen",
			"tap 640 149;wait 0.5;screen;saved;tap 640 149;wait 0.5;saved",
			"tap 508 360;wait 1;screen;back;wait 0.5;screen;back;wait 0.5;screen",
			"tap 1227 667;wait 0.5;tap 640 360;wait 3.5;screen" );
		string[] s = GameRun.screens( output );

		Assert.Contains( "button Resume at (508, 360)", s[0] );
		Assert.Contains( "button state Game at (640, 360)", s[0] );
		Assert.Contains( "button state Menu at (772, 360)", s[0] );
		Assert.DoesNotContain( "ControllerJoystick", s[0] );
		Assert.Contains( "'0:58'", s[0] );
		Assert.Contains( "'0:58'", s[1] );
		// The sound toggle mutes and unmutes, and storage follows.
		Assert.Contains( "button ToggleAudioOn", s[2] );
		Assert.True( output.IndexOf( "AudioMute = 1" ) < output.LastIndexOf( "AudioMute = 0" ) );
		Assert.Equal( "0", run.savedValue( "AudioMute" ) );
		// Resume brings the controls back and the clock runs on; Android's back pauses and resumes.
		Assert.Contains( "button Pause", s[3] );
		Assert.Contains( "ControllerJoystick", s[3] );
		Assert.Contains( "'0:57'", s[3] );
		Assert.Contains( "button Resume", s[4] );
		Assert.Contains( "button Pause", s[5] );
		// Restart: a fresh round with its countdown and a full minute.
		Assert.Contains( "'GET READY'", s[6] );
		Assert.Contains( "'1:00'", s[6] );
		Assert.Equal( "2", run.savedValue( "RoundCount" ) );
	}

	[Fact]
	public void quittingFromThePauseScreenBanksNoRoundCoins()
	{
		GameRun run = new GameRun();
		string[] s = GameRun.screens( run.play( toRound, room1, cooler, door, intoRoom2, "tap 1227 667;wait 0.5;tap 772 360;wait 3;screen" ) );

		Assert.Contains( "'$25'", s[^2] );
		Assert.StartsWith( "Menu", s[^1] );
		// Only the first menu's gift and the lesson bonus; the round's coin is lost.
		Assert.Equal( "2750", run.savedValue( "Coins" ) );
		Assert.Equal( "0", run.savedValue( "LastCoins" ) );
		Assert.Null( run.savedValue( "TotalCoins" ) );
		Assert.Equal( "6450", run.savedValue( "LastScore" ) );
	}

	[Fact]
	public void keyBSwitchesTheRunningRoundToFirstPersonAndBack()
	{
		string[] s = GameRun.screens( new GameRun().play( toRound, "key B;wait 1;screen;key B;wait 1;screen" ) );

		// In first person the camera sits in the character's head, so the character is out of view.
		Assert.Contains( "button Pause", s[0] );
		Assert.DoesNotContain( "object Character0", s[0] );
		Assert.Contains( "object Character0", s[1] );
	}

	[Fact]
	public void theServerRoomSometimesHoldsItsMaximumOfThreeMonitors()
	{
		// In-process: the server room asks for two to three of its three monitors.
		List<int> counts = new List<int>();
		new GameRun().playInProcess( type => {
			for ( int i = 0; i < 8; i++ ) {
				GameObject room = (GameObject)UnityEngine.Object.Instantiate( Resources.Load( "NewRoomLoaderFolder/Level3/RoomLoader_L3_Server" ) );
				Transform monitors = room.transform.FindChild( "Monitors" );
				monitors.GetComponent<RandomizedPrefabLoader>().activateAllLoaded();
				counts.Add( monitors.Cast<Transform>().Count( t => t.name.StartsWith( "ob_monitor" ) ) );
			}
		} );
		Assert.All( counts, n => Assert.InRange( n, 2, 3 ) );
		Assert.Contains( 3, counts );
	}

	[Fact]
	public void aScreenFlashIsDrawnInTheBackgroundsFrame()
	{
		// In-process, to see the sprite the flash draws, made as BackgroundModule makes it when a
		// lesson, a round or a frenzy starts. (Game statics such as the mode outlive an in-process
		// start, so the flash is not awaited from a first launch here.)
		SpriteEngineSprite flash = null;
		new GameRun().playInProcess( type => {
			new GameObject( "Flash" ).AddComponent<T2DBackground>().flash( Color.white );
			flash = T2D.spriteEngine.m_sprites.FirstOrDefault( s => s.alive && s.order == 3000 );
		} );
		Assert.NotNull( flash );
		Assert.NotNull( flash.frame );
	}
}
