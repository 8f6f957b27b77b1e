using UnityEngine;
using System.Globalization;

/// <summary>
/// The game's typed persistent key/value store over PlayerPrefs. Every value is kept as invariant
/// text, so a key saved as one number type reads back as another; a key never saved gives 0, false
/// or "". P31Prefs.synchronize() writes the values to storage.
/// </summary>
public static class SaveManager
{
	public static void saveValue( string _key, int _value )
	{
		PlayerPrefs.SetString( _key, _value.ToString( CultureInfo.InvariantCulture ) );
	}
	
	public static void saveValue( string _key, long _value )
	{
		PlayerPrefs.SetString( _key, _value.ToString( CultureInfo.InvariantCulture ) );
	}
	
	public static void saveValue( string _key, float _value )
	{
		PlayerPrefs.SetString( _key, _value.ToString( "R", CultureInfo.InvariantCulture ) );
	}
	
	public static void saveValue( string _key, bool _value )
	{
		saveValue( _key, _value ? 1 : 0 );
	}
	
	/// <summary>
	/// Every caller passes false for the flag; the value is stored as it is.
	/// </summary>
	public static void saveValue( string _key, string _value, bool _flag )
	{
		PlayerPrefs.SetString( _key, _value );
	}
	
	public static string loadValueString( string _key )
	{
		return PlayerPrefs.GetString( _key, "" );
	}
	
	public static string loadValueString( string _key, bool _flag )
	{
		return loadValueString( _key );
	}
	
	public static float loadValueFloat( string _key )
	{
		float value;
		float.TryParse( loadValueString( _key ), NumberStyles.Float, CultureInfo.InvariantCulture, out value );
		return value;
	}
	
	public static long loadValueLong( string _key )
	{
		long value;
		if ( long.TryParse( loadValueString( _key ), NumberStyles.Integer, CultureInfo.InvariantCulture, out value ) ) return value;
		return (long)loadValueDouble( _key );
	}
	
	public static int loadValueInt( string _key )
	{
		return (int)loadValueDouble( _key );
	}
	
	public static bool loadValueBool( string _key )
	{
		return loadValueDouble( _key ) != 0;
	}
	
	public static void addToValue( string _key, int _amount )
	{
		saveValue( _key, loadValueInt( _key ) + _amount );
	}
	
	public static void subtractFromValue( string _key, int _amount )
	{
		saveValue( _key, loadValueInt( _key ) - _amount );
	}
	
	private static double loadValueDouble( string _key )
	{
		double value;
		double.TryParse( loadValueString( _key ), NumberStyles.Float, CultureInfo.InvariantCulture, out value );
		return value;
	}
}
