/*
 * Holds game-wide values in one static class: store IDs and links, feature unlock rounds, reward
 * amounts, gameplay multipliers and durations, and the text used for sharing, email, countdowns
 * and menus. Most are const and compiled into each use, while the few marked static readonly or
 * plain static are created when the class is first used.
 */
using UnityEngine;

/// <summary>
/// Shared constants used throughout the application
/// </summary>
public static class Constants {
	
	/// <summary>
	/// This ID also appears as literal text inside GAME_ITUNES_WEB_URL and EMAIL_FRIEND_BODY, so a
	/// change here must be repeated in both strings.
	/// </summary>
	public const string GAME_APPID					= "610320088";
	public const string PROMO_APPID					= "408697793";
	public const string SMASH_SCHOOL_APPID			= "854441261";
	
	public const string GAME_ITUNES_WEB_URL			= "http://itunes.apple.com/app/id610320088?mt=8";
	/// <summary>
	/// The same short link is written out again inside TWEET_ACHIEVEMENT_END and
	/// TWEET_HIGHSCORE_END rather than referenced, so those need editing too if it changes.
	/// </summary>
	public const string GAME_APPSTORE_URL_SHORT		= "http://bit.ly/WjnW2x";
	
	public const string GAME_NAME_FULL				= "Smash the Office";
	public const string CHARACTER_NAME				= "Steve";
	
	// unlock requirements
	public const int	SHOP_UNLOCKED_ROUND_REQUIREMENT			= 1;
	public const int	POWERUPS_UNLOCKED_ROUND_REQUIREMENT		= 1;
	public const int	COINS_UNLOCKED_ROUND_REQUIREMENT			= 1;
	public const int	ACHIEVEMENTS_UNLOCKED_ROUND_REQUIREMENT	= 1;
	public const int	DAILYREWARDS_UNLOCKED_ROUND_REQUIREMENT	= 1;
	public const int	VALVORIO_MENU_UNLOCKED_ROUND_REQUIREMENT	= 1;
	
	public const string SHOP_TITLE					= "UPGRADE?";
	public const string SHOP_TUTORIAL_TITLE			= "USE COINS\nTO UPGRADE";
	
	public const string SCREENSHOT_FILENAME			= "smashTheOfficeShot.png";
	
	public const int DAILY_REWARD_HOUR				= 0;
	public const int NOTIFICATION_HOUR				= 9;

	public const int FRIDAY_REWARD_AMOUNT			= 1500;
	public const int VISIT_OUTSIDE_COIN_REWARD		= 250;
	/// <summary>
	/// Thirteen amounts, starting at 100 and rising by 50 at each step up to 700.
	/// </summary>
	public static int[] DAILY_REWARD_AMOUNTS		= new int[]{ 100, 150, 200, 250, 300, 350, 400, 450, 500, 550, 600, 650, 700 };
	public const int REWARD_AMOUNT_FROM_AD			= 25;
	
	/// <summary>
	/// Cannot be const because ToUpper runs at run time; it evaluates to "STEVE'S FRIDAY PARTY!"
	/// and follows any change to CHARACTER_NAME.
	/// </summary>
	public static readonly string NOTIFICATION_PARTYFRIDAY	= Constants.CHARACTER_NAME.ToUpper()+ "'S FRIDAY PARTY!";			// For uppercasing
	
	// GAMEPLAY
	
	public const float DEFAULT_MULTIPLIER			= 1.0f;
	public const float FRENZY_MULTIPLIER			= 2.0f;
	public const float FRENZY_BUILDUP_TIMEOUT		= 3.3f;
	public const float FRENZY_DURATION				= 8.0f;
	
	public const float MULTIPLIER_NO_COMBO			= 1.0f;
	public const float MULTIPLIER_MEGA_COMBO		= 2.0f;
	public const float MULTIPLIER_EPIC_COMBO		= 3.0f;
	
	public const string MAX_RANKING_STRING			= "9999+";
	
	// SHARING STRINGS
	
	public const string TWEET_HASHTAG				= "#smashtheoffice";
	
	public const string TWEET_ACHIEVEMENT_START		= "Woohoo! I'm ";
	/// <summary>
	/// Const concatenation works here because TWEET_HASHTAG is itself const, so the text ends with
	/// the hashtag.
	/// </summary>
	public const string TWEET_ACHIEVEMENT_END		= " in Smash the Office! http://bit.ly/WjnW2x "+TWEET_HASHTAG;
	
	public const string TWEET_HIGHSCORE_START		= "Woohoo! I scored ";
	public const string TWEET_HIGHSCORE_END			= " in Smash the Office! Can you beat that? http://bit.ly/WjnW2x "+TWEET_HASHTAG;
	
	// EMAIL
	
	public const string EMAIL_FEEDBACK_ADDRESS		= "feedback@studio.example";
	public const string EMAIL_FEEDBACK_TITLE		= "Dear Steve";
	public const string EMAIL_FEEDBACK_BODY			= "";
	
	public const string EMAIL_NOT_SETUP_ERROR_TITLE		= "Wham!";
	public const string EMAIL_NOT_SETUP_ERROR_MESSAGE	= "Please set up your email account";
	public const string EMAIL_NOT_SETUP_ERROR_ACCEPT	= "Okay";
	
	public const string EMAIL_FRIEND_TITLE			= "Meet you at Smash the Office leader boards?";
	
	public const string EMAIL_FRIEND_BODY			= "Are you ready for a little Smash the Office competition?\n\nIt takes only one minute play and it's free to download!\n\nhttp://itunes.apple.com/app/id610320088?mt=8\n\nIn Smash the Office you get to vent your rage by smashing the office with various weapons.\nFor iPhone and iPad.";
	
	public const string REWARD_MESSAGE_APPSTORE		= "THANKS FOR VISITING";
	public const string REWARD_MESSAGE_EMAIL		= "THANKS!";
	public const string REWARD_MESSAGE_YOUTUBE		= "THANKS FOR VISITING";
	
	// COUNTDOWN
	
	public const string COUNTDOWN_START_TEXT		= "SMASH THE OFFICE";
	public const string COUNTDOWN_START_TEXT_PRINTER_JAM	= "DESTROY PRINTERS";
	public const string COUNTDOWN_MIDDLE_TEXT_NORMAL		= "MAKE HIGHSCORE";
	public const string COUNTDOWN_MIDDLE_TEXT_ENDLESS		= "NO TIME LIMIT";
	public const string COUNTDOWN_MIDDLE_TEXT_CAR			= "MAKE RECORD TIME";
	/// <summary>
	/// Unlike the other countdown texts, this value starts with a space.
	/// </summary>
	public const string COUNTDOWN_MIDDLE_TEXT_POINTLESS		= " JUST RELAX";
	public const string COUNTDOWN_CAR_START_TEXT	= "SMASH THE CAR";
	public const string COUNTDOWN_FINISHING_TEXT	= "GET READY";
	
	// GUI
	
	public const string SYMBOLS_LARGE				= "A B C D E F G H I J K L\n\nM N O P Q R S T U V W X Y Z\n\n1 2 3 4 5 6 7 8 9 0 . , - $\n\n: ! ? + *";
	
	public const string LEADER_BOARD_ROW_TEXT_END	= "FRIENDS, ALLTIME";
	
	public const string BUZZ_TAGLINE_NRG			= "FASTER ACTION";
	public const string BUZZ_TAGLINE_XPL			= "EXPLOSIVE DESTRUCTION";
	public const string BUZZ_TAGLINE_LCK			= "LUCKY MOMENTS";
	
	public static int[] WEAPON_ACTIVATION_COST		= new int[]{ 240, 555, 999 };	// just for UI functionality, can change without affecting anything else
	
	/// <summary>
	/// Declared static readonly because a Vector3 cannot be a C# const.
	/// </summary>
	public static readonly Vector3 RIGHT_WING_TEXT_POSITION	= new Vector3( 290.0f, -15.0f, 0.0f );
	
	// =================================================================================
	// A SECTION FOR UGLY STATIC NON-TEXT FUNCTIONALITY
	// =================================================================================
	
	public const int FANFARE_INT_COINS				= 3;
	public const int FANFARE_INT_HIGHSCORE			= 5;
	
	public const int RICH_VALUE						= 125;
	
	public const int SCREEN_INT_MAIN				= 0;
	public const int SCREEN_INT_ACHIEVEMENTS		= -1;
	public const int SCREEN_INT_LEADERBOARDS		= 1;
	
	public const int EFFECT_PRIORITY_DEFAULT		= 1;
	public const int EFFECT_PRIORITY_COMBO			= 2;
	public const int EFFECT_PRIORITY_POWERUP		= 3;
	
	public const int TUTORIAL_FIRST					= 1;
	
	/// <summary>
	/// Holds a single tutorial line.
	/// </summary>
	public static readonly string[] TUTORIALTEXT = new string[]{ 	"SMASH STUFF"
														};
}
