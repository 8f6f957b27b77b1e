using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The engine's host part: builds the game's two scenes in code, sets up the device, and runs
/// frames of the engine stand-in when a command asks for them. The start program and the tests
/// both start the game through start().
/// </summary>
public static class GameHost
{
	public const int screenWidth = 1280;
	public const int screenHeight = 720;
	public const int systemMemoryMb = 1024;
	public const int androidApiLevel = 19;

	// Layers of the 2D UI (T2D) and the 3D UI (T3D, touched through layer 9).
	const int layerUi2D = 8;
	const int layerUi3D = 9;

	/// <summary>
	/// Resets the engine, sets the device up, builds scene 0 and runs frames until SceneLoader has
	/// loaded scene 1 (the game scene).
	/// </summary>
	public static void start( string dataDir )
	{
		Engine.reset();
		Engine.setScreen( screenWidth, screenHeight );
		Engine.setSystemMemory( systemMemoryMb );
		Engine.setAndroidApiLevel( androidApiLevel );
		Directory.CreateDirectory( dataDir );
		Engine.setPersistentDataPath( dataDir );
		Engine.onLoadLevel = buildScene;

		buildScene( 0 );
		for ( int i = 0; i < 10 && Application.loadedLevel != 1; i++ ) {
			Engine.runFrame();
		}
		if ( Application.loadedLevel != 1 ) {
			throw new InvalidOperationException( "scene 0 did not load scene 1" );
		}
	}

	/// <summary>
	/// Builds scene 0 (the loader) or scene 1 (the game), as the engine's scene loading would.
	/// </summary>
	public static void buildScene( int index )
	{
		if ( index == 0 ) {
			new GameObject( "SceneLoader" ).AddComponent<SceneLoader>();
			return;
		}
		if ( index != 1 ) {
			Engine.report( "[host] there is no scene " + index );
			return;
		}

		// Cameras first: Lantalin.Awake reads Camera.main and "Main Camera 3D".
		GameObject camera2D = new GameObject( "Main Camera" );
		camera2D.tag = "MainCamera";
		camera2D.AddComponent<Camera>().orthographic = true;

		// The 3D UI camera turns orthographic in the shop; this size fits the shop's rows (weapons
		// at y 0.9, upgrades at 1.1, tabs at 0.4, 2.3 wide) between the 2D bars.
		new GameObject( "Main Camera 3D" ).AddComponent<Camera>().orthographicSize = 1.7f;

		// The game camera shows the office, not the UI layers.
		new GameObject( "GameCamera" ).AddComponent<Camera>().cullingMask = ~( ( 1 << layerUi2D ) | ( 1 << layerUi3D ) );

		// Where the character starts; GameCamera.zoomToSpawnPoint adds the player camera point to it.
		new GameObject( "-SpawningPoint" );

		// GameCamera's points: the menu view of the office, and the offset behind and above the
		// character in play, looking along the direction the joystick's up walks (world x and z).
		GameObject game = new GameObject( "Game" );
		GameCamera gameCamera = game.AddComponent<GameCamera>();
		gameCamera.cameraPointMenu = point( "CameraPointMenu", game.transform, new Vector3( 0f, 4f, -12f ), new Vector3( 10f, 0f, 0f ) );
		gameCamera.cameraPointPlayer = point( "CameraPointPlayer", game.transform, new Vector3( -5f, 8f, -5f ), new Vector3( 45f, 45f, 0f ) );

		// TheDevice wakes before Lantalin: Lantalin picks its font from the performance tier.
		GameObject main = new GameObject( "Lantalin" );
		main.AddComponent<TheDevice>();
		main.AddComponent<Lantalin>();

		// After Lantalin: with ads removed, ValvorioAdManager.Awake dispatches through Lantalin.
		new GameObject( "ValvorioAdManager" ).AddComponent<ValvorioAdManager>();
		new GameObject( "AppSuspension" ).AddComponent<AppSuspension>();
		new GameObject( "AndroidBackButton" ).AddComponent<AndroidBackButton>();
	}

	static Transform point( string name, Transform parent, Vector3 position, Vector3 euler )
	{
		Transform t = new GameObject( name ).transform;
		t.parent = parent;
		t.position = position;
		t.rotation = Quaternion.Euler( euler );
		return t;
	}

	/// <summary>
	/// Runs one command line, with the frames it needs. Returns false on quit, or when the game
	/// has asked to quit.
	/// </summary>
	public static bool command( string line, TextWriter output )
	{
		string[] words = line.Trim().Split( new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries );
		if ( words.Length == 0 || words[0].StartsWith( "#" ) ) {
			return !Engine.quitRequested;
		}
		string argument = words.Length > 1 ? words[1].Trim() : "";
		float[] numbers = numbersIn( argument );
		KeyCode key;

		switch ( words[0] ) {
		case "wait":
			if ( numbers == null || numbers.Length != 1 || numbers[0] < 0f ) goto default;
			Engine.runSeconds( numbers[0] );
			break;
		case "tap":
			if ( numbers == null || numbers.Length != 2 ) goto default;
			Engine.touchDown( numbers[0], numbers[1] );
			Engine.runFrame();
			Engine.touchUp();
			Engine.runFrame();
			break;
		case "down":
			if ( numbers == null || numbers.Length != 2 ) goto default;
			Engine.touchDown( numbers[0], numbers[1] );
			Engine.runFrame();
			break;
		case "move":
			if ( numbers == null || numbers.Length != 2 ) goto default;
			Engine.touchMove( numbers[0], numbers[1] );
			Engine.runFrame();
			break;
		case "up":
			Engine.touchUp();
			Engine.runFrame();
			break;
		case "back":
			Engine.keyPress( KeyCode.Escape );
			Engine.runFrame();
			break;
		case "key":
			if ( !Enum.TryParse( argument, true, out key ) ) goto default;
			Engine.keyPress( key );
			Engine.runFrame();
			break;
		case "answer":
			Prime31.EtceteraAndroid.hostAnswer( argument );
			Engine.runFrame();
			break;
		case "pause":
			Engine.applicationPause( true );
			break;
		case "resume":
			Engine.applicationPause( false );
			Engine.runFrame();
			break;
		case "screen":
			printScreen( output );
			break;
		case "saved":
			printSaved( output );
			break;
		case "quit":
			return false;
		default:
			output.WriteLine( "unknown command: " + line.Trim() );
			break;
		}
		return !Engine.quitRequested;
	}

	/// <summary>
	/// The numbers of an argument, or null when a word isn't a number.
	/// </summary>
	static float[] numbersIn( string argument )
	{
		string[] words = argument.Split( new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
		float[] numbers = new float[words.Length];
		for ( int i = 0; i < words.Length; i++ ) {
			if ( !float.TryParse( words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i] ) ) return null;
		}
		return numbers;
	}

	// ---------------------------------------------------------------------------------------------
	// screen

	static void printScreen( TextWriter output )
	{
		output.WriteLine( "state " + ( Lantalin.instance != null ? Lantalin.instance.state.ToString() : "none" ) );
		if ( Prime31.EtceteraAndroid.openAlert != null ) {
			output.WriteLine( "dialog " + Prime31.EtceteraAndroid.openAlert );
		}

		// Every string the font engine draws (T2DStrings and the engine's other texts).
		if ( T2D.fontEngine != null ) {
			SpriteEngineSprite[] sprites = T2D.fontEngine.m_spriteEngine.m_sprites;
			for ( int id = 0; id < sprites.Length; id++ ) {
				string text = T2D.fontEngine.getStringText( id );
				if ( text == null ) continue;
				output.WriteLine( "string '" + text.Replace( "\n", "\\n" ) + "' at " + screenPoint( Camera.main, sprites[id].position ) );
			}
		}

		// The 2D buttons are the entity engine's touchable entities (mostly T2D buttons; in a
		// round also the controller's stick and button, listed by their class).
		if ( T2D.entityEngine != null ) {
			foreach ( FEntity e in T2D.entityEngine.m_entities ) {
				if ( !e.alive || !e.hasLogicObject || e.logicObject == null ) continue;
				T2DButton b = e.logicObject as T2DButton;
				output.WriteLine( "button " + ( b != null ? buttonEvent( b ) : e.logicObject.GetType().Name )
					+ " at " + screenPoint( Camera.main, e.position ) );
			}
		}

		Camera ui3D = T3D.getCamera();
		foreach ( Button3D b in UnityEngine.Object.FindObjectsOfType( typeof( Button3D ) ) ) {
			if ( ui3D == null || !b.enabled || !seen( ui3D, b.transform.position ) ) continue;
			output.WriteLine( "button3d " + b.gameObject.name + " " + eventName( b.buttonEvent, "action" )
				+ " at " + screenPoint( ui3D, b.transform.position ) );
		}

		Camera view = GameCamera.cam;
		if ( view != null ) {
			foreach ( GameObject go in UnityEngine.Object.FindObjectsOfType( typeof( GameObject ) ) ) {
				if ( ( view.cullingMask & ( 1 << go.layer ) ) == 0 || !seen( view, go.transform.position ) ) continue;
				if ( go.GetComponent<Renderer>() == null && go.GetComponent<Collider>() == null ) continue;
				output.WriteLine( "object " + go.name + " at " + screenPoint( view, go.transform.position ) );
			}
		}
	}

	static bool seen( Camera camera, Vector3 world )
	{
		Vector3 v = camera.WorldToViewportPoint( world );
		return v.z > 0f && v.z <= camera.farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
	}

	static string screenPoint( Camera camera, Vector3 world )
	{
		Vector3 p = camera.WorldToScreenPoint( world );
		return "(" + Mathf.RoundToInt( p.x ) + ", " + Mathf.RoundToInt( p.y ) + ")";
	}

	/// <summary>
	/// What a T2D button sends on release (the fields are private to the buttons).
	/// </summary>
	static string buttonEvent( T2DButton b )
	{
		if ( b is T2DDiscButton ) return PEvent.DiscButtonRelease.ToString();
		if ( b is T2DStateButton ) return "state " + field( b, "state" );
		if ( b is T2DDelegateButton ) {
			Delegate action = (Delegate)field( b, "action" );
			return action != null ? "action " + action.Method.Name : PEvent.ButtonRelease.ToString();
		}
		if ( b is T2DToggleButton ) {
			bool on = (bool)field( b, "toggle" );
			return eventName( (PEventObject)field( b, on ? "pEventWhenOn" : "pEventWhenOff" ), "ButtonToggle" );
		}
		return eventName( (PEventObject)field( b, "pEventObject" ), "ButtonRelease" );
	}

	/// <summary>
	/// The event's name, with the values it carries: "ShopStateChanged(Upgrades)".
	/// </summary>
	static string eventName( PEventObject e, string fallback )
	{
		if ( e == null || e.m_event == PEvent.None ) return fallback;
		List<string> values = new List<string>();
		foreach ( FieldInfo f in e.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public ) ) {
			object v = f.GetValue( e );
			if ( f.Name == "m_event" || v == null || v is Delegate ) continue;
			values.Add( v is Component ? ( (Component)v ).gameObject.name : Convert.ToString( v, CultureInfo.InvariantCulture ) );
		}
		return e.m_event + ( values.Count > 0 ? "(" + string.Join( ", ", values ) + ")" : "" );
	}

	static object field( object o, string name )
	{
		for ( Type t = o.GetType(); t != null; t = t.BaseType ) {
			FieldInfo f = t.GetField( name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if ( f != null ) return f.GetValue( o );
		}
		return null;
	}

	// ---------------------------------------------------------------------------------------------
	// saved

	/// <summary>
	/// The stand-in's PlayerPrefs can't list its keys, so the values are saved and read back from
	/// prefs.json.
	/// </summary>
	static void printSaved( TextWriter output )
	{
		PlayerPrefs.Save();
		foreach ( KeyValuePair<string, string> value in savedValues( Application.persistentDataPath ) ) {
			output.WriteLine( value.Key + " = " + value.Value );
		}
	}

	/// <summary>The values saved in a data folder's prefs.json ({ "key": { "int"|"float"|"string": value }, ... }), as text.</summary>
	public static Dictionary<string, string> savedValues( string dataDir )
	{
		string file = Path.Combine( dataDir, "prefs.json" );
		Dictionary<string, string> values = new Dictionary<string, string>();
		if ( !File.Exists( file ) ) return values;
		using ( JsonDocument doc = JsonDocument.Parse( File.ReadAllText( file ) ) ) {
			foreach ( JsonProperty key in doc.RootElement.EnumerateObject() ) {
				foreach ( JsonProperty value in key.Value.EnumerateObject() ) {
					values[key.Name] = value.Value.ValueKind == JsonValueKind.String ? value.Value.GetString() : value.Value.GetRawText();
				}
			}
		}
		return values;
	}
}
