/*
 * Bootstraps the game and runs its screen-state machine. Awake fixes the UI scale for wide
 * screens, sets up the T2D and T3D engines and cameras, and adds every module as a component;
 * Start then sizes the main camera from the UI dimensions. Update ticks the engines and touch
 * managers and enters the Splash state on the first frame. changeStateTo sends the old state's
 * exit event and, after a delay, the new state's enter event, and dispatchEvent hands these and
 * other events to the modules in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Lantalin : MonoBehaviour
{
	/// <summary>
	/// Set to Splash in Awake and changed only by changeStateTo; the exit and enter events are
	/// chosen from it.
	/// </summary>
	public LantalinState state { get; private set; }
	public static Lantalin instance { get; private set; }
	public static GameObject gameObjectInstance { get; private set; }
	
	private List<AbstractModule> modules;
	/// <summary>
	/// Multiplier on screenScaleFactor; stays 1 unless Awake finds an aspect ratio above 1.6.
	/// </summary>
	private static float aspectFixIphone5 = 1;
	
	/// <summary>
	/// The initializers use the longer screen side over 1024 (2048 gives 2); Awake recomputes both
	/// with the aspect multiplier applied.
	/// </summary>
	public static float screenScaleFactor = Mathf.Max( Screen.width, Screen.height ) / 1024f;
	public static float screenInverseScaleFactor = 1f / screenScaleFactor;
	
	/// <summary>
	/// Filled in by Start: the world width of one screen pixel and of the main camera's full view.
	/// </summary>
	public static float pixelWorldWidth;
	public static float worldWidth2D;
	
	public static float uiHeight = Screen.height;
	public static float uiWidth = Screen.width;
	
	public static bool iCloudLoaded = false;
	/// <summary>
	/// When false, Update skips both touch managers while the engines keep updating.
	/// </summary>
	public static bool updateTouches = true;
	
	// Choose game mode
	public static GameMode gameMode { get; private set; }
	
	// Modes
	public static bool isUnlocked( GameMode _mode )
	{
		// Normal is always unlocked; any other mode reads a saved bool keyed by its int value, so
		// value 2 uses gameModeUnlocked2.
		if ( _mode == GameMode.Normal ) return true;
		return SaveManager.loadValueBool( "gameModeUnlocked" + (int)_mode );
	}
	
	// Unlock mode
	public static void unlockMode( GameMode _mode )
	{
		// Same key format as isUnlocked; modules then receive ModeUnlocked carrying the mode's int
		// value.
		SaveManager.saveValue( "gameModeUnlocked" + (int)_mode, true );
		Lantalin.dispatchEvent( new IntPEventObject( PEvent.ModeUnlocked, (int)_mode ) );
	}
	
	// Enter mode
	public static void setMode( GameMode _mode )
	{
		gameMode = _mode;
		switch ( gameMode ) {
		case GameMode.Normal:
			break;
		case GameMode.Endless:
			break;
		}
	}
	
	
	IEnumerator delayedShaderWarmup()
	{
		// Defers the warmup by one frame so it does not run inside Awake.
		yield return null;
		Shader.WarmupAllShaders();
	}
	
	// Initialize
	public void Awake()
	{
		// Adds 1 to the saved boots value on every Awake.
		SaveManager.addToValue( "boots", 1 );
		
		gameObject.AddComponent<ConstantTime>();
		StartCoroutine( delayedShaderWarmup() );
		
		uiWidth = Screen.width;
		uiHeight = Screen.height;
		
		// Aspect fix
		if ( uiWidth / uiHeight > 1.6 ) {			
			// Wider than 1.6 switches to a 960x640 UI and scales by height: on 1136x640 the two
			// widths are 288.45 and 341.33, so the multiplier is 0.845 and screenScaleFactor
			// becomes 1.109 × 0.845 = 0.9375, which is 1.5 × 640 / 1024.
			uiHeight = 640;
			uiWidth = 960;
			
			float _widthUse_res2x = Screen.height * 0.5f * ( 1f / ( Mathf.Max( Screen.width, Screen.height ) / 1024f ) ); // Code from Start(), for Mathf.Max( Screen.width, Screen.height )
			float _widthFull_res1x = uiHeight * 0.5f * ( 1f / ( Mathf.Max( uiWidth, uiHeight ) / 1024f ) );
			
			aspectFixIphone5 = _widthUse_res2x / _widthFull_res1x;
		}
		screenScaleFactor = Mathf.Max( Screen.width, Screen.height ) / 1024f;
		screenScaleFactor *= aspectFixIphone5;
		screenInverseScaleFactor = 1f / screenScaleFactor;
		
		state = LantalinState.Splash;
		
		// dispatchEvent and the point conversions are static but reach through these fields, so
		// none of them may run before this Awake.
		instance = this;
		gameObjectInstance = gameObject;
		
		Application.targetFrameRate = 60;
		
		T2D.setEntityEngine( 500, Camera.main, 8 );
		
		T2D.setSpriteEngine( "UI/MenuAtlasNew", Camera.main, 8, 300, 2048, 1024 );
		// Reads TheDevice.performanceTier, so TheDevice.Awake must run first; while the tier is
		// still 0 the low font is picked.
		if (TheDevice.performanceTier == 3)
		{
			T2D.setFontEngine( "Font", 500, Camera.main, 8 );
		}
		else
		{
			T2D.setFontEngine( "Font-low", 500, Camera.main, 8 );
		}
		T2D.setResources( "T2D" );
		
		T2DSpriteFrames.setFrames();
		
		// T3D setup
		Camera c = GameObject.Find( "Main Camera 3D" ).camera;
		uiCamera = Camera.main;
		ui3DCamera = c;
		T3D.setCamera( c );
		T3D.setResources( "T3D" );
		
		TouchManager3D.uiLayerMask = 512;
		
		
		// Orientations
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		// Modules are added only after all the engine and camera setup above has run.
		addModules();
	}
	
	void Start()
	{
		// Half the view height in world units, scaled so the longer UI side spans 1024 units: a
		// 1024x768 UI gives 384, and the wide-screen 960x640 gives 341.33.
		Camera.main.orthographicSize = uiHeight * 0.5f * ( 1f / ( Mathf.Max( uiWidth, uiHeight ) / 1024f ) );
		
		Vector3 _bottomSide = Camera.main.ViewportToWorldPoint( new Vector3( 0, 0, 0 ) );
		Vector3 _rightSide = Camera.main.ViewportToWorldPoint( new Vector3( 1, 0, 0 ) );
		Vector3 _bottomLeft = Camera.main.ScreenToWorldPoint( new Vector3( 0, 0, 1 ) );
		
		Vector3 testPixel = Camera.main.ScreenToWorldPoint( new Vector3( 1, 0, 1 ) );
		
		// Distance between screen pixels x=0 and x=1 once mapped into the 2D world.
		pixelWorldWidth = testPixel.x - _bottomLeft.x;
		worldWidth2D = Vector3.Distance( _bottomSide, _rightSide );
	}
	
	/// <summary>
	/// Makes the first Update enter the initial Splash state exactly once, from the frame loop
	/// rather than from Awake.
	/// </summary>
	bool started;
	public void Update()
	{
		T2D.update();
		T3D.update();

		if ( updateTouches ) {
			TouchManager2D.update();
			TouchManager3D.update();
		}
		
		if ( !started ) {
			started = true;
			StartCoroutine( enterCurrentState( 0 ) );
		}
	}
	
	private void addModules()
	{
		// List order is dispatch order: SplashModule receives every event first and
		// LevelSelectionModule last.
		modules = new List<AbstractModule>();
		
		addModule<SplashModule>();
		addModule<AdRemovalModule>();
		addModule<GameAnalyticsModule>();
		addModule<AudioModule>();
		addModule<AvatarAccessoryModule>();
		addModule<AvatarDiscModule>();
		addModule<AvatarModule>();
		addModule<BackgroundModule>();
		addModule<CoinModule>();
		addModule<EffectTextModule>();
		addModule<FanfareModule>();
		addModule<GameModule>();
		addModule<LeaderboardsModule>();
		addModule<NotificationsModule>();
		addModule<PauseModule>();
		addModule<RewardLotteryModule>();
		addModule<DailyRewardModule>();
		addModule<ScoreModule>();
		addModule<ScoreMultiplierModule>();
		addModule<GearShopModule>();
		addModule<CarTimerModule>();
		addModule<FreeTrialDisplayModule>();
		addModule<StoreKitGoogleModule>();
		addModule<NewCheevosModuleAndroid>();
		addModule<TimerModule>();
		addModule<TutorialModule>();
		addModule<ValvorioMenuModule>();
		addModule<ScreenshotModule>();
		addModule<TutorialRewardModule>();
		addModule<AdModule>();
		addModule<SwitchT3DCameraToOrthoOnShopModule>();
		addModule<QuitConfirmModule>();
		addModule<LevelSelectionModule>();

	}
	
	public void addModule<T>() where T : AbstractModule
	{
		AbstractModule m = gameObject.AddComponent<T>();
		modules.Add( m );
	}
	
	public void removeModule( AbstractModule _module )
	{
		// Only stops dispatch to the module; its component stays on the GameObject. Calling this
		// from inside handleEvent changes the list during dispatchEvent's foreach, which throws
		// InvalidOperationException.
		modules.Remove( _module );
	}
	
	public static Vector3 T2DtoT3DPoint( Vector3 _T2DCoordinate, float _distanceFromCamera ) {
		// Projects the 2D point to screen pixels with the UI camera, then unprojects it through
		// the 3D camera at the given depth.
		Vector3 tempPoint = uiCamera.WorldToScreenPoint( _T2DCoordinate );
		tempPoint.z = _distanceFromCamera;
		return ui3DCamera.ScreenToWorldPoint( tempPoint );
	}
	
	public static Camera uiCamera;
	static Camera ui3DCamera;
	
	public static Vector3 ConvertT3DtoT2DPoint( Vector3 _T3DCoordinate )
	{
		
		// Reverse path: 3D world to screen, then back through the UI camera with z reset to 0.
		Vector3 point = ui3DCamera.WorldToScreenPoint( _T3DCoordinate );
        point.z = 0;
        return uiCamera.ScreenToWorldPoint( point );
    }
	
	public void changeStateTo( LantalinState _state )
	{
		float enterDelay = 0.5f;
		// Menu to Shop waits 0.8 s before the enter event; every other change waits 0.5 s.
		if ( state == LantalinState.Menu && _state == LantalinState.Shop ) enterDelay = 0.8f;
		
		// The exit event fires at once for the old state, then state switches, and the enter event
		// follows after the delay.
		exitCurrentState();
		state = _state;
		StartCoroutine( enterCurrentState( enterDelay ) );
	}
	
	private void exitCurrentState()
	{
		switch ( state ) {
		case LantalinState.Splash:
			Lantalin.dispatchEvent( new PEventObject( PEvent.ExitSplash ) );
			break;
		case LantalinState.Menu:
			Lantalin.dispatchEvent( new PEventObject( PEvent.ExitMenu ) );
			break;
		case LantalinState.Shop:
			Lantalin.dispatchEvent( new PEventObject( PEvent.ExitShop ) );
			break;
		case LantalinState.Game:
			Lantalin.dispatchEvent( new PEventObject( PEvent.ExitGame ) );
			break;
		case LantalinState.QuitConfirmation:
			Lantalin.dispatchEvent( new PEventObject( PEvent.ExitQuitConfirmation ) );
			break;
		case LantalinState.LevelSelection:
			Lantalin.dispatchEvent( new PEventObject( PEvent.ExitLevelSelection ) );
			break;
		case LantalinState.FreeTrialDisplay:
			Lantalin.dispatchEvent( new PEventObject( PEvent.ExitFreeTrialDisplay ) );
			break;
		}
	}
	
	void OnApplicationPause( bool _lostFocus )
	{
		if ( _lostFocus ) {
			// Runs only when the app pauses, not when it resumes.
			P31Prefs.synchronize();
		}
	}
	
	private IEnumerator enterCurrentState( float withDelay )
	{
		// The switch reads state after this wait, so it sees the state at that moment, not the one
		// at the time of the call.
		yield return new WaitForSeconds( withDelay );
		P31Prefs.synchronize();
		
		switch ( state ) {
		case LantalinState.Splash:
			Lantalin.dispatchEvent( new PEventObject( PEvent.EnterSplash ) );
			break;
		case LantalinState.Menu:
			Lantalin.dispatchEvent( new PEventObject( PEvent.EnterMenu ) );
			break;
		case LantalinState.Shop:
			Lantalin.dispatchEvent( new PEventObject( PEvent.EnterShop ) );
			break;
		case LantalinState.Game:
			delayEnterGame();
			break;
		case LantalinState.QuitConfirmation:
			Lantalin.dispatchEvent( new PEventObject( PEvent.EnterQuitConfirmation ) );
			break;
		case LantalinState.LevelSelection:
			Lantalin.dispatchEvent( new PEventObject( PEvent.EnterLevelSelection ) );
			break;
		case LantalinState.FreeTrialDisplay:
			Lantalin.dispatchEvent( new PEventObject( PEvent.EnterFreeTrialDisplay ) );
			break;
		}
	}
	
	private void delayEnterGame()
	{
		Lantalin.dispatchEvent( new PEventObject( PEvent.EnterGame ) );
	}
	
	public static void dispatchEvent( PEventObject thisEvent )
	{
		// Sends the event to each module in addModules order.
		foreach ( AbstractModule m in instance.modules ) {
			m.handleEvent( thisEvent );
		}
	}
}
