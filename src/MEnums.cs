/// <summary>
/// Declares enums for app states, alignment, sort axes, game modes, score kinds, buzz kinds and
/// prop kinds, plus a large event list, PEvent. PEvent has an Enter and an Exit member for each of
/// the seven LantalinState values, alongside purchase, audio, ad, leaderboard and loading events.
/// Every enum here uses implicit values counting up from 0 in declaration order.
/// </summary>
public enum LantalinState
{
	Splash,
	Menu,
	Shop,
	Game,
	QuitConfirmation,
	LevelSelection,
	FreeTrialDisplay
}

/// <summary>
/// Horizontal and vertical alignments share one enum; LEFT is the default at 0 and CENTER is last
/// at 4.
/// </summary>
public enum FAlign
{
	LEFT,
	RIGHT,
	TOP,
	BOTTOM,
	CENTER
}

/// <summary>
/// x, y and z map to 0, 1 and 2, matching the Vector3 component indices.
/// </summary>
public enum SortAxis
{	
	x,
	y,
	z
}


/// <summary>
/// Normal is 0 and so is the default for any unset GameMode field.
/// </summary>
public enum GameMode
{
	Normal,
	Endless,
	Pointless,
	PrinterJam,
	Car
}

public enum ScoreType
{
	Normal,
	MegaChain,
	MegaCombo,
	EpicChain,
	EpicCombo
}

/// <summary>
/// None is 0, the default for an unset BuzzType.
/// </summary>
public enum BuzzType
{
	None,
	Nrg,
	Xpl,
	Lck
}

/// <summary>
/// Values follow declaration position, so inserting a member before the end shifts the number of
/// every later member wherever those are stored as integers.
/// </summary>
public enum PropType
{
	Computer,
	Monitor,
	Copier,
	Server,
	Keyboard,
	Mouse,
	Mousemat,
	Table,
	Cubiclewall,
	Officechair,
	PermanentWall,
	PermanentPillar,
	PermanentFloor,
	FireExtinguisher,
	DestroyableWall,
	WoodChair,
	Watercooler,
	FileCabinet,
	Phone,
	LeatherChair,
	Sofa,
	SnookerTable,
	FancyChair,
	FancyTable,
	Plant,
	Shredder,
	BlackComputer,
	BlackMonitor
}

/// <summary>
/// None at 0 is the default; later members such as SchoolUnlock take their number from position, so
/// the same ordering caution applies as for PropType.
/// </summary>
public enum PEvent
{
	None,
	EnterSplash,
	ExitSplash,	
	EnterMenu,
	ExitMenu,
	EnterShop,
	ExitShop,
	EnterGame,
	ExitGame,
	EnterQuitConfirmation,
	ExitQuitConfirmation,
	EnterLevelSelection,
	ExitLevelSelection,
	ScreenDragStarted,
	ScreenSwitched,
	StartGame,
	GameOver,
	Pause,
	Resume,
	AddTime,
	EnterTutorial,
	StartTutorial,
	TutorialDone,
	ExitTutorial,
	EnterFrenzy,
	ExitFrenzy,
	ScoreMultiplierChange,
	StartCountdown,
	TimerTick,
	AddScore,
	ActivatePoweUp,
	TimerSleepStarted,
	TimerSleepEnded,
	CancelEffectTexts,
	NewHighScore,
	RankChanged,
	NewScore,
	NewCoins,
	NewBuzzHiScore,
	GotScoreAchievementWithBuzz,
	StartUpdatingScores,
	StopUpdatingScores,
	StartUpdatingCoins,
	StopUpdatingCoins,
	PrepareFanfare,
	Fanfare,
	FanfareHighlight,
	FanfareOver,
	FanfareParameter,
	ResultLoop,
	ReturnedToGame,
	ReportAchievements,
	ScreenShotTrigger,
	PreScreenShotEffects,
	ScreenShotSaved,
	DoublePointsStarted,
	DoublePointsEnded,
	DoubleSpeedStarted,
	DoubleSpeedEnded,
	CoinManPushed,
	SaveManagerDataReady,
	RestorePurchases,
	CoinsReceived,
	NoCoins,
	SpentCoins,
	ButtonToggle,
	ButtonRelease,
	ButtonLocked,
	DiscButtonPress,
	DiscButtonReleaseOutside,
	DiscButtonRelease,
	LeaderboardsButtonPress,
	AchievementsButtonPress,
	LeaderboardsScreenButtonPress,
	AchievementsScreenButtonPress,
	ResetButtonPress,
	UnlockButtonPressed,
	OpenSettings,
	CloseSettings,
	ConfirmBuzzActivation,
	ActivateBuzz,
	DeActivateBuzz,
	OpenStoreKit,
	OpenStoreKitLevels,
	BuyCoinDoubler,
	BuyCoinMagnet,
	CloseStoreKit,
	CloseStoreKitLevel,
	BuyStoreItem,
	PurchasedStoreItem,
	ButtonAppear,
	MedalPressed,
	BuzzEffects,
	LeaderBoardRowPressed,
	ChallengeFriendsPressed,
	ModeUnlocked,
	ToggleAudioOff,
	ToggleAudioOn,
	ResetApplication,
	OpenAppStore,
	OpenTwitter,
	OpenEmail,
	OpenFriendEmail,
	SplashEndingWithAd,
	AvatarAnimation,
	EffectAudio,
	EffectText,
	ScoreText,
	BuzzTransition,
	SendNotification,
	BackToMenu,
	BackToShop,
	BackFromAchievementScreen,
	BackFromLeaderBoardScreen,
	CompletedAchievement,
	GameCenterAuthenticated,
	GameCenterNotAuthenticated,
	GameCenterFindMatches,
	ActivateGameCenterMatch,
	DeActivateGameCenterMatch,
	OpenMoreGames,
	OpenCoinGuyAdvert,
	ComboLevelSet,
	SilenceableAudio,
	SetFrenzyBuildup,
	PropDestroyed,
	WeaponSelectButtonPressed,
	ShoeSelectPressed,
	TimeSelecPressed,
	PowerupItemPressed,
	ActivatePowerupNoSpeedUp,
	EpicEffect,
	DoubleSizeEnded,
	DoubleSizeStarted,
	WeaponSelected,
	BoughtItem,
	ShopStateChanged,
	UpgradeButtonPressed,
	ActivateWeapon,
	ShowHillClimb,
	ShowBenji,
	EnterEndless,
	ChainSawStarted,
	ChainSawIdle,
	ChainSawSawing,
	ChainSawEnded,
	ChainHit,
	ChainHitEnd,
	AcessorySelected,
	BuyAcessoryPressed,
	CloseRewardLottery,
	OpenAdverLottery,
	OpenFacebook,
	ShowKingOfOperaPromo,
	CoinRollStarted,
	CoinRollEnded,
	AdsRemoved,
	EnterFreeTrialDisplay,
	ExitFreeTrialDisplay,
	LoadStateGameComplete,
	LoadStateAudio,
	LoadStateAudioComplete,
	LoadStateRooms,
	LoadStateRoomsComplete,
	GSigninPressed,
	GPGSShowLeaderBoard,
	GPGSAuthenticationSuccess,
	GPGSLoggedOut,
	MiniGunStarted,
	MiniGunEnded,
	SchoolUnlock
}
