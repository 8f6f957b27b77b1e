/*
 * Declares platform enums; GAPlatform defaults to None, while GAPlatformSignUp has no None and
 * defaults to iOS.
 */
using UnityEngine;


namespace GameAnalyticsSDK {
	public enum GAPlatform
	{
		None,
		iOS,
		Android
	}

	public enum GAPlatformSignUp
	{
		iOS,
		Android
	}
}
