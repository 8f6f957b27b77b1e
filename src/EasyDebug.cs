/*
 * Logs messages framed above and below by a row of five repeated symbols, either a default colon
 * or a symbol the caller passes; one overload also applies string.Format.
 */
using UnityEngine;

/// <summary>
/// A helper class for debugging.
/// Includes callable methods for logging out objects at certain states of the game.
/// </summary>
public class EasyDebug : MonoBehaviour {

	const string DEFAULT_CHAR = ":";

	#region Logging methods.

	/// <summary>
	/// Calls to each overload, argument evaluation included, are compiled away unless
	/// ALLOW_DEBUG_LOGGING is defined where the call is made.
	/// </summary>
	[System.Diagnostics.Conditional("ALLOW_DEBUG_LOGGING")]
	public static void Log(string _message) {
		string lineSymbol = DEFAULT_CHAR;

		string line = "\n" + lineSymbol + lineSymbol + lineSymbol + lineSymbol + lineSymbol + "\n";

		string content = line + _message + line;
		Debug.Log(content);
	}

	[System.Diagnostics.Conditional("ALLOW_DEBUG_LOGGING")]
	public static void Log(string _lineSymbol, string _message) {

		string line = "\n" + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + "\n";

		string content = line + _message + line;
		Debug.Log(content);
	}

	[System.Diagnostics.Conditional("ALLOW_DEBUG_LOGGING")]
	public static void Log(string _lineSymbol, string _message, params object[] _arguments) {
	
		string line = "\n" + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + "\n";
		string content = line + _message + line;
		// The framed text is the format string, so braces in the line symbol are parsed too.
		Debug.Log(string.Format(content, _arguments));
	}

	#endregion
}
