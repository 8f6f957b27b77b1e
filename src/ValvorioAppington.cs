/*
 * Static facade whose methods, except isAudioEnabled, carry the Conditional attribute and have
 * empty bodies, so calls to them do nothing and vanish from builds without VALVORIO_USE_APPINGTON.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Environment = System.Environment;
using System.Security.Cryptography;

public static class ValvorioAppington
{
	private const string 	KEY_APPINGTON_ONETIME_CONVERSION_BASE	= "OneTimeConversion";

	/// <summary>
	/// Conditional removes every call to these methods unless VALVORIO_USE_APPINGTON is defined,
	/// and the call arguments are then not evaluated.
	/// </summary>
	[Conditional("VALVORIO_USE_APPINGTON")]
	public static void 		init()
	{
	}

	
	/// <summary>
	/// Not marked Conditional, since C# allows that attribute only on void methods; it always
	/// reports audio as disabled.
	/// </summary>
	public static bool isAudioEnabled()
	{
		return false;
	}

	[Conditional("VALVORIO_USE_APPINGTON")]
	public static void disableAudio()
	{
	}

	[Conditional("VALVORIO_USE_APPINGTON")]
	public static void enableAudio()
	{
	}

	[Conditional("VALVORIO_USE_APPINGTON")]
	public static void playAppingtonPlacementID( string _placementID )
	{
	}

	[Conditional("VALVORIO_USE_APPINGTON")]
	public static void sendAppingtonOneTimeConversionForPlacementID( string _placementID )
	{
	}

	[Conditional("VALVORIO_USE_APPINGTON")]
	public static void sendRepeatableAppingtonConversionForPlacementID( string _placementID )
	{
	}
}
