// Frame and draw-order numbers used with a cast: frame numbers index T2DSpriteFrames' table (the
// 2048x1024 atlas "UI/MenuAtlasNew"), order numbers go to SpriteEngine.setSpriteOrder. The atlas
// is missing art, so these are placeholder values: the frame numbers take slots that no number
// literal in the code uses (nor WeaponShopSprite 0..24 or the weapon frames 55..64).

/// <summary>
/// Frames of the menu disc's wings and the buttons beside them (AvatarDiscModule).
/// </summary>
public enum T2DSpriteFramesID
{
	DiscWingLeft = 35,
	DiscWingRight = 36,
	LeaderboardIcon1 = 37,
	AchievementIcon1 = 38
}

/// <summary>
/// Frames of the pause screen and the notification logo (PauseModule, NotificationsModule).
/// </summary>
public enum SpriteIndexes
{
	Logo = 28,
	Pause = 29,
	Play = 30,
	Quit = 31,
	Reload = 32,
	SoundMit = 33,
	SoundOhne = 34
}

/// <summary>
/// Frames of the in-game controls: the joystick knob and the attack button's attention sprite.
/// </summary>
public enum SpriteObject
{
	BlueButton = 67,
	RedButton = 68
}

/// <summary>
/// Frames of the quit confirmation buttons and the reward lottery's invisible button.
/// </summary>
public enum TKAmmoType
{
	ButtonExit = 43,
	ButtonMenu = 44,
	Poof = 45
}

/// <summary>
/// Draw orders of menu buttons: above backgrounds (-10), borders and shop containers (0..3), the
/// logo (10) and plain sprites (100, e.g. the disc's wings and the stamps); the disc (+2 for its
/// ornament) between the wings and the buttons.
/// </summary>
public enum SpriteGUIOrder
{
	Menu_DiscButton = 150,
	Menu_Button = 200
}

/// <summary>
/// Draw order of the in-game controls (+5 joystick, +7 attack button), above the other sprites
/// except a screen flash (3000).
/// </summary>
public enum ParallaxType
{
	GUI = 500
}
