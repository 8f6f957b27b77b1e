/*
 * Central table of string constants used as names for saved player values and as leaderboard and
 * achievement ids, plus arrays that group those names. The `_ID_` constants are built at compile
 * time by putting the private bundle id and a dot in front, while the save keys are short bare
 * strings. ALL_STORED_DATA_KEYS gathers a subset of the save keys together with thirteen
 * achievement ids. Three further arrays sort most of that subset by the kind of value stored under
 * it: integers, strings or booleans. The class holds no state beyond these constants and static
 * arrays.
 */
using UnityEngine;

public static class DataKeys
{

	/// <summary>
	/// Kept private, so outside code only sees it through BUNDLE_ID_PREFIX and the ids built from
	/// it.
	/// </summary>
	private const string BUNDLE_ID = "valvorio.smashtheoffice";

	/// <summary>
	/// The trailing dot lets a suffix be appended directly: BUNDLE_ID_PREFIX + "leaderboard003"
	/// gives BUNDLE_ID followed by ".leaderboard003". Because every piece is const, the
	/// concatenations are folded at compile time and the finished strings are copied into any
	/// assembly that reads them.
	/// </summary>
	public const string BUNDLE_ID_PREFIX = BUNDLE_ID + ".";

	//Leaderboards
	public const string LEADERBOARD_ID_ENERGY = BUNDLE_ID_PREFIX + "leaderboard003";
	public const string LEADERBOARD_ID_EXPLOSION = BUNDLE_ID_PREFIX + "leaderboard004";
	public const string LEADERBOARD_ID_LUCK = BUNDLE_ID_PREFIX + "leaderboard005";
	public const string LEADERBOARD_ID_VANILLA = BUNDLE_ID_PREFIX + "leaderboard002";
	//Achievements (new)
	public const string ACHIEVEMENT_ID_COMMON_PREFIX = BUNDLE_ID_PREFIX + "achievement";
	/// <summary>
	/// From here on the values are bare key strings without the bundle prefix. Each string is the
	/// key itself, so editing one makes lookups use a new name that no longer matches anything
	/// stored under the old one.
	/// </summary>
	public const string LAST_RANK_AWARDED_AT_SCORE = "LastRankUpScore";
	public const string HIGHSCORE = "HighScore";
	//the common highscore used for the main game mode
	public const string HIGHSCORE_PRINTER_JAM = "hi_jam";
	//combat mode high score
	public const string HISCORE_CAR = "hi_car";
	//vanilla, normal mode
	public const string VANILLA_HIGHSCORE = "VanillaHigh";
	//energy mode highscores
	public const string ENERGY_HIGHSCORE = "NRGHigh";
	/// <summary>
	/// Energy, explosion and luck each get three keys: the base name and the same name with 2 and 3
	/// appended. All nine appear in INT_DATA_KEYS_THAT_SHOULD_BE_COPIED.
	/// </summary>
	public const string ENERGY_HIGHSCORE2 = "NRGHigh2";
	public const string ENERGY_HIGHSCORE3 = "NRGHigh3";
	//explosion
	public const string EXPLOSION_HIGHSCORE = "XPLHigh";
	public const string EXPLOSION_HIGHSCORE2 = "XPLHigh2";
	public const string EXPLOSION_HIGHSCORE3 = "XPLHigh3";
	//luck
	public const string LUCK_HIGHSCORE = "LCKHigh";
	public const string LUCK_HIGHSCORE2 = "LCKHigh2";
	public const string LUCK_HIGHSCORE3 = "LCKHigh3";

	public const string COINS = "Coins";
	public const string AUDIO_MUTED = "AudioMute";
	public const string LAST_GAME_SCORE = "LastScore";
	/// <summary>
	/// stores the last time in combat mode.
	/// </summary>
	public const string LAST_CAR_MODE_TIME = "last_time";
	public const string LAST_GAME_COINS = "LastCoins";
	public const string ROUND_COUNT = "RoundCount";
	public const string ALL_TIME_SCORE_TOTAL = "allTimeScoreTotal";
	public const string ENDLESS_SCORE = "endlesScore";
	public const string TOTAL_COINS_COLLECTED = "TotalCoins";
	public const string EVER_EXITED_OR_MINIMIZED = "GameInterrupted";
	public const string APPSTORE_VISITED = "AppStoreVisited";
	public const string EMAIL_VISITED = "EmailVisited";
	public const string YOUTUBE_VISITED = "YoutubeVisited";
	public const string SETTINGS_VISITED = "SettingsVisited";
	public const string NEWSLETTER_VISITED = "NewsletterVisited";
	/// <summary>
	/// Constant names and stored strings need not match, as here; callers go through the constant,
	/// and only the string on the right is what is stored. This key and the next are both listed
	/// among the string keys to copy, while EARLIEST_POWERUP_TIME is in no typed list.
	/// </summary>
	public const string LAST_VISIT_TIME = "LastRewardTime";
	public const string EARLIEST_REWARDABLE_RETURN_TIME = "NextRewardTime";
	public const string EARLIEST_POWERUP_TIME = "EarliestPowerupTime";
	public const string CONSECUTIVE_DAYS_PLAYED = "DaysInARow";
	public const string COMPLETED_ACHIEVEMENTS_COUNT = "CompletedAchievementsCount";
	public const string POWERUP = "Powerup";
	public const string POWERUP_TEST_INT = "PowerupTestInteger";
	public const string GAMECENTER_AUTHENTICATION_DISABLED = "GcAuthenticate";
	//Weekdays
	public const string VISITED_ON_MONDAY = "VisitedOnMonday";
	/// <summary>
	/// The seven weekday flags are each in ALL_STORED_DATA_KEYS and in
	/// BOOL_DATA_KEYS_THAT_SHOULD_BE_COPIED.
	/// </summary>
	public const string VISITED_ON_TUESDAY = "VisitedOnTuesday";
	public const string VISITED_ON_WEDNESDAY = "VisitedOnWednesday";
	public const string VISITED_ON_THURSDAY = "VisitedOnThursday";
	public const string VISITED_ON_FRIDAY = "VisitedOnFriday";
	public const string VISITED_ON_SATURDAY = "VisitedOnSaturday";
	public const string VISITED_ON_SUNDAY = "VisitedOnSunday";



	public const string ICLOUD_DATA_LOADED = "iCloudDataReady";
	public const string REWARDED_INVITE_FRIENDS = "InviteFriends";
	public const string TUTORIALS_COMPLETE_REWARDED = "TutorialsRewarder";
	public const string ALL_POWERUPS_UNLOCKED = "AllPowerUpsUnlocked";
	public const string HAS_GAME_CENTER_USER = "hasgamecenterUser";
	public const string COIN_DOUBLER_ENABLED = "Coindoubler";
	public const string COIN_DOUBLER_FREE_ENABLED = "Coindoubler_free";
	public const string COINMAGNET_ENABLED = "coinmagnet";
	public const string COINMAGNET_FREE_ENABLED = "coinmagne_FREE";
	public const string MORE_GAMES_REWARDED = "RewarderMoreGames";
	public const string GAMECENTER_AUTHENTICATION_REPORTED = "LastAuthVer";



	/// <summary>
	/// Apart from ADS_REMOVED, FREE_REWARD_RECEIVED and BOOT_COUNT, the keys from here to the end
	/// of the constants appear in none of the arrays below, so code walking those arrays passes
	/// them by.
	/// </summary>
	public const string LAST_SEEN_PLAYER = "LastPlayer";
	public const string SELECTED_WEAPON = "WeaponLevels";//levels of weapons selected in gear shop
	public const string SELECTED_WEAPON_NAME = "WeaponName";
	public const string SELECTED_ACESSORY = "AcessoryName";
	public const string PLAYED_WEAPON = "everPlayedWeapons";
	public const string SHOULD_SHOW_STARTUP_AD = "showStartUpAdd";//whether to show private ad on start page
	public const string GAME_MODE = "gameModeUnlocked";
	public const string FACEBOOK_VISITED = "visitedFacebook";
	public const string PROMO_VISITED = "visitedPromo";
	public const string RATE_VISITED = "visitedRate";
	public const string ADS_REMOVED = "adsRemoved";
	public const string FREE_REWARD_RECEIVED = "freeRewardC";
	public const string BOOT_COUNT = "boots";
	public const string SHOULD_NOT_AUTHENTICATE = "gpg_auth";
	//Mode unlocks
	public const string WATER_COOLER_LEVEL = "UiWaterCooler";
	public const string FPS_MODE_UNLOCKED = "fps";
	public const string OPEN_FPS_STORE_TRIES = "ofs";


	/// <summary>
	/// The thirteen achievement entries are built by concatenation, so ACHIEVEMENT_ID_COMMON_PREFIX
	/// + "007" gives BUNDLE_ID + ".achievement007". Some save keys here, such as
	/// LAST_RANK_AWARDED_AT_SCORE, APPSTORE_VISITED, YOUTUBE_VISITED and CONSECUTIVE_DAYS_PLAYED,
	/// are absent from all three typed arrays. readonly fixes only the array reference; any caller
	/// can still reassign its elements.
	/// </summary>
	public static readonly string[] ALL_STORED_DATA_KEYS = {
		LAST_RANK_AWARDED_AT_SCORE,
		HIGHSCORE,
		COINS,
		AUDIO_MUTED,
		LAST_GAME_SCORE,
		LAST_GAME_COINS,
		ROUND_COUNT,
		ALL_TIME_SCORE_TOTAL,
		TOTAL_COINS_COLLECTED,
		EVER_EXITED_OR_MINIMIZED,
		APPSTORE_VISITED,
		EMAIL_VISITED,
		YOUTUBE_VISITED,
		SETTINGS_VISITED,
		NEWSLETTER_VISITED,
		VANILLA_HIGHSCORE,
		ENERGY_HIGHSCORE,
		ENERGY_HIGHSCORE2,
		ENERGY_HIGHSCORE3,
		EXPLOSION_HIGHSCORE,
		EXPLOSION_HIGHSCORE2,
		EXPLOSION_HIGHSCORE3,
		LUCK_HIGHSCORE,
		LUCK_HIGHSCORE2,
		LUCK_HIGHSCORE3,
		LAST_VISIT_TIME,
		EARLIEST_REWARDABLE_RETURN_TIME,
		EARLIEST_POWERUP_TIME,
		CONSECUTIVE_DAYS_PLAYED,
		COMPLETED_ACHIEVEMENTS_COUNT,
		POWERUP,
		ALL_POWERUPS_UNLOCKED,
		GAMECENTER_AUTHENTICATION_DISABLED,
		REWARDED_INVITE_FRIENDS,
		COIN_DOUBLER_ENABLED,
		GAMECENTER_AUTHENTICATION_DISABLED,
		ICLOUD_DATA_LOADED,
		REWARDED_INVITE_FRIENDS,
		ALL_POWERUPS_UNLOCKED,
		MORE_GAMES_REWARDED,
		VISITED_ON_MONDAY,
		VISITED_ON_TUESDAY,
		VISITED_ON_WEDNESDAY,
		VISITED_ON_THURSDAY,
		VISITED_ON_FRIDAY,
		VISITED_ON_SATURDAY,
		VISITED_ON_SUNDAY,
		TUTORIALS_COMPLETE_REWARDED,
		ACHIEVEMENT_ID_COMMON_PREFIX + "001",
		ACHIEVEMENT_ID_COMMON_PREFIX + "002",
		ACHIEVEMENT_ID_COMMON_PREFIX + "003",
		ACHIEVEMENT_ID_COMMON_PREFIX + "004",
		ACHIEVEMENT_ID_COMMON_PREFIX + "005",
		ACHIEVEMENT_ID_COMMON_PREFIX + "006",
		ACHIEVEMENT_ID_COMMON_PREFIX + "007",
		ACHIEVEMENT_ID_COMMON_PREFIX + "008",
		ACHIEVEMENT_ID_COMMON_PREFIX + "009",
		ACHIEVEMENT_ID_COMMON_PREFIX + "010",
		ACHIEVEMENT_ID_COMMON_PREFIX + "011",
		ACHIEVEMENT_ID_COMMON_PREFIX + "012",
		ACHIEVEMENT_ID_COMMON_PREFIX + "013",
		ADS_REMOVED,
		FREE_REWARD_RECEIVED,
		BOOT_COUNT

	};

	/// <summary>
	/// Every key here is also in ALL_STORED_DATA_KEYS and holds an integer: scores, coin counts,
	/// the powerup value and the boot count.
	/// </summary>
	public static readonly string[] INT_DATA_KEYS_THAT_SHOULD_BE_COPIED = {
		HIGHSCORE,
		COINS,
		LAST_GAME_SCORE,
		LAST_GAME_COINS,
		ROUND_COUNT,
		ALL_TIME_SCORE_TOTAL,
		TOTAL_COINS_COLLECTED,

		VANILLA_HIGHSCORE,
		ENERGY_HIGHSCORE,
		ENERGY_HIGHSCORE2,
		ENERGY_HIGHSCORE3,
		EXPLOSION_HIGHSCORE,
		EXPLOSION_HIGHSCORE2,
		EXPLOSION_HIGHSCORE3,
		LUCK_HIGHSCORE,
		LUCK_HIGHSCORE2,
		LUCK_HIGHSCORE3,

		POWERUP,
		BOOT_COUNT

	};

	/// <summary>
	/// Two time keys and the thirteen achievement ids, each stored as a string value.
	/// </summary>
	public static readonly string[] STRING_DATA_KEYS_THAT_SHOULD_BE_COPIED = {
		LAST_VISIT_TIME,
		EARLIEST_REWARDABLE_RETURN_TIME,
		ACHIEVEMENT_ID_COMMON_PREFIX + "001",
		ACHIEVEMENT_ID_COMMON_PREFIX + "002",
		ACHIEVEMENT_ID_COMMON_PREFIX + "003",
		ACHIEVEMENT_ID_COMMON_PREFIX + "004",
		ACHIEVEMENT_ID_COMMON_PREFIX + "005",
		ACHIEVEMENT_ID_COMMON_PREFIX + "006",
		ACHIEVEMENT_ID_COMMON_PREFIX + "007",
		ACHIEVEMENT_ID_COMMON_PREFIX + "008",
		ACHIEVEMENT_ID_COMMON_PREFIX + "009",
		ACHIEVEMENT_ID_COMMON_PREFIX + "010",
		ACHIEVEMENT_ID_COMMON_PREFIX + "011",
		ACHIEVEMENT_ID_COMMON_PREFIX + "012",
		ACHIEVEMENT_ID_COMMON_PREFIX + "013"

	};

	/// <summary>
	/// The flag keys to copy as booleans; all of them are also in ALL_STORED_DATA_KEYS.
	/// </summary>
	public static readonly string[] BOOL_DATA_KEYS_THAT_SHOULD_BE_COPIED = {
		AUDIO_MUTED,
		EMAIL_VISITED,
		SETTINGS_VISITED,
		NEWSLETTER_VISITED,
		ALL_POWERUPS_UNLOCKED,

		REWARDED_INVITE_FRIENDS,
		COIN_DOUBLER_ENABLED,
		GAMECENTER_AUTHENTICATION_DISABLED,
		ICLOUD_DATA_LOADED,
	
		REWARDED_INVITE_FRIENDS,
		ALL_POWERUPS_UNLOCKED,
	
		MORE_GAMES_REWARDED,
		VISITED_ON_MONDAY,
		VISITED_ON_TUESDAY,
		VISITED_ON_WEDNESDAY,
		VISITED_ON_THURSDAY,
		VISITED_ON_FRIDAY,
		VISITED_ON_SATURDAY,
		VISITED_ON_SUNDAY,

		TUTORIALS_COMPLETE_REWARDED,
		ADS_REMOVED,
		FREE_REWARD_RECEIVED
	};
}
