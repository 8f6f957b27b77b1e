/*
 * Drives the main menu's disc and a shop item through GameRun.play and checks the button, state
 * and dialog lines that get printed. Each test starts from a fresh save past the first round. A
 * tap on a control must fire it, while a press that is dragged away before release must not.
 */
using Xunit;

/// <summary>
/// The 2D and 3D buttons, through the game's own menu and shop.
/// </summary>
public class InterfaceTests
{
	/// <summary>A save after the first round, with the one-time gifts already paid.</summary>
	static GameRun afterFirstRound( int coins = 0 )
	{
		return new GameRun( "RoundCount=1", "freeRewardC=1", "TutorialsRewarder=1", "Coins=" + coins );
	}

	[Fact]
	public void tappingTheMenuDiscOpensTheShop()
	{
		string output = afterFirstRound().play( "wait 6", "screen", "tap 640 307", "wait 2", "screen" );

		Assert.Contains( "button DiscButtonRelease at (640, 307)", output );
		Assert.Contains( "state Shop", output );
	}

	[Fact]
	public void aTouchReleasedOutsideTheDiscKeepsTheMenu()
	{
		string output = afterFirstRound().play( "wait 6", "down 640 307", "wait 0.1", "move 100 650", "wait 0.1", "up", "wait 2", "screen" );

		Assert.Contains( "state Menu", output );
		Assert.DoesNotContain( "state Shop", output );
	}

	[Fact]
	public void touchingAShopItemDispatchesItsEvent()
	{
		// 3000 coins is more than the bat's 750 price, so the touch opens the purchase dialog; a
		// shop item the player cannot afford opens none.
		string output = afterFirstRound( 3000 ).play( "wait 6", "tap 640 307", "wait 6", "tap 426 551", "wait 1", "screen" );

		Assert.Contains( "button3d UiBat WeaponSelectButtonPressed(UiBat) at (426, 551)", output );
		Assert.Contains( "dialog Are you sure? | Do you want to buy the Baseball Bat for 750 Coins?", output );
	}

	[Fact]
	public void aShopItemPressedAndReleasedElsewhereDoesNothing()
	{
		// The press starts on the bat at (426, 551), and the release comes at (640, 200). So the
		// shop must stay open and no dialog of any kind may appear.
		string output = afterFirstRound( 3000 ).play( "wait 6", "tap 640 307", "wait 6", "down 426 551", "wait 0.1", "move 640 200", "wait 0.1", "up", "wait 1", "screen" );

		Assert.Contains( "state Shop", output );
		Assert.DoesNotContain( "dialog", output );
	}
}
