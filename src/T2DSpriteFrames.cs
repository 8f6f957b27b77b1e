using UnityEngine;

/// <summary>
/// Frame table of the 2048x1024 UI atlas "UI/MenuAtlasNew" (see T2D.setSpriteEngine), indexed by
/// frame number. The atlas is missing art, so the table is a placeholder: plain sizes for every
/// frame number the code asks for, chosen so that buttons shown together do not overlap (pause
/// screen buttons 125 apart, shop back/go/store buttons, the menu disc and the buttons beside and
/// below it, the joystick and the attack button); the rectangles are packed into the atlas.
/// </summary>
public static class T2DSpriteFrames
{
	private const int ATLAS_WIDTH = 2048;

	private static T2DSpriteFrame[] frames = null;

	/// <summary>
	/// Width and height of each frame number. Frames 0..24 are also WeaponShopSprite's numbers,
	/// 55..64 the weapon frames; the enums in T2DSpriteFramesID.cs use 28..38, 43..45 and 67..68.
	/// </summary>
	private static readonly int[,] SIZES = new int[,]
	{
		{  64,  64 },	//  0
		{ 300, 300 },	//  1 menu disc background (touch circle from its width, physical scale 0.75)
		{ 260, 260 },	//  2 menu disc ornament
		{ 100, 100 },	//  3
		{ 100, 100 },	//  4
		{ 100, 100 },	//  5
		{ 100, 100 },	//  6
		{ 100, 100 },	//  7
		{ 100, 100 },	//  8
		{  64,  64 },	//  9 solid background (stretched)
		{ 100, 100 },	// 10
		{ 100, 100 },	// 11
		{ 512, 384 },	// 12 splash frame
		{ 100, 100 },	// 13
		{  64,  40 },	// 14 screen border strip (stretched along the edge)
		{ 100, 100 },	// 15
		{  80,  80 },	// 16 back button
		{ 100, 100 },	// 17 gear button, selected
		{ 100, 100 },	// 18
		{ 100, 100 },	// 19
		{ 900, 260 },	// 20 shop container
		{ 140,  90 },	// 21 go button
		{ 100, 100 },	// 22 gear button / store close button
		{ 100, 100 },	// 23
		{ 100, 100 },	// 24
		{  64,  64 },	// 25
		{ 120,  80 },	// 26 facebook button (menu bottom, left of centre)
		{ 120,  80 },	// 27 more games button (menu bottom, right of centre)
		{ 400, 150 },	// 28 SpriteIndexes.Logo
		{  80,  80 },	// 29 SpriteIndexes.Pause (touch area widened 5x)
		{ 100, 100 },	// 30 SpriteIndexes.Play
		{ 100, 100 },	// 31 SpriteIndexes.Quit
		{ 100, 100 },	// 32 SpriteIndexes.Reload
		{ 100, 100 },	// 33 SpriteIndexes.SoundMit
		{ 100, 100 },	// 34 SpriteIndexes.SoundOhne
		{ 200, 120 },	// 35 T2DSpriteFramesID.DiscWingLeft
		{ 200, 120 },	// 36 T2DSpriteFramesID.DiscWingRight
		{ 110, 110 },	// 37 T2DSpriteFramesID.LeaderboardIcon1
		{ 110, 110 },	// 38 T2DSpriteFramesID.AchievementIcon1
		{  64,  64 },	// 39
		{ 200, 100 },	// 40 highscore stamp
		{ 120, 120 },	// 41 sale 25% stamp
		{ 120, 120 },	// 42 sale 50% stamp
		{ 100, 100 },	// 43 TKAmmoType.ButtonExit
		{ 100, 100 },	// 44 TKAmmoType.ButtonMenu
		{  64,  64 },	// 45 TKAmmoType.Poof
		{  70,  70 },	// 46 game center button
		{  60,  60 },	// 47 coin doubler button (touch area 2x)
		{  40,  40 },	// 48 open store button (touch area 7.5x by 2x)
		{ 120,  50 },	// 49 coin background
		{  35,  51 },	// 50 coin counter background, middle (stretched)
		{  40,  51 },	// 51 coin counter background, right end
		{  40,  51 },	// 52 coin counter background, left end
		{  64,  64 },	// 53
		{  64,  64 },	// 54
		{ 100, 100 },	// 55
		{ 100, 100 },	// 56
		{ 100, 100 },	// 57
		{ 100, 100 },	// 58
		{ 100, 100 },	// 59
		{ 100, 100 },	// 60
		{ 100, 100 },	// 61
		{ 100, 100 },	// 62
		{ 100, 100 },	// 63
		{ 100, 100 },	// 64
		{ 140,  50 },	// 65 shop tab, selected
		{ 140,  50 },	// 66 shop tab button
		{ 100, 100 },	// 67 SpriteObject.BlueButton (joystick knob)
		{ 140, 140 },	// 68 SpriteObject.RedButton (attack attention)
		{  60,  60 },	// 69 coin magnet button (touch area 2x)
		{  60,  60 },	// 70 coin magnet icon
		{ 100, 100 },	// 71 sign-in button (menu bottom centre)
		{ 100, 100 }	// 72 leaderboard button (menu bottom centre)
	};

	/// <summary>
	/// Builds the table; the rectangles are packed in rows, tallest first.
	/// </summary>
	public static void setFrames()
	{
		int count = SIZES.GetLength( 0 );
		T2DSpriteFrame[] table = new T2DSpriteFrame[ count ];

		int[] packOrder = new int[ count ];
		for( int i = 0; i < count; i += 1 )
		{
			packOrder[ i ] = i;
		}

		// Insertion sort keeps equal heights in frame order.
		for( int i = 1; i < count; i += 1 )
		{
			int frame = packOrder[ i ];
			int j = i - 1;
			while( j >= 0 && SIZES[ packOrder[ j ], 1 ] < SIZES[ frame, 1 ] )
			{
				packOrder[ j + 1 ] = packOrder[ j ];
				j -= 1;
			}
			packOrder[ j + 1 ] = frame;
		}

		int x = 0;
		int y = 0;
		int rowHeight = 0;

		for( int n = 0; n < count; n += 1 )
		{
			int frame = packOrder[ n ];
			int width = SIZES[ frame, 0 ];
			int height = SIZES[ frame, 1 ];

			if( x + width > ATLAS_WIDTH )
			{
				x = 0;
				y += rowHeight;
				rowHeight = 0;
			}

			table[ frame ] = new T2DSpriteFrame( x, y, width, height );

			x += width;
			if( height > rowHeight ) rowHeight = height;
		}

		frames = table;
	}

	/// <summary>
	/// Frame by number. An unknown number logs a warning and gives frame 0.
	/// </summary>
	public static T2DSpriteFrame getFrame( int index )
	{
		if( frames == null )
		{
			setFrames();
		}

		if( index < 0 || index >= frames.Length )
		{
			Debug.LogWarning( "T2DSpriteFrames: no frame " + index + " in the table" );
			return frames[ 0 ];
		}

		return frames[ index ];
	}
}
