using System;
using UnityEngine;

public static class ValvorioAndroidTools
{
	/// <summary>The android API level not initialized yet.</summary>
	private const int 	ANDROID_API_UNINITIALIZED 				= -665;
	/// <summary>The unknown android API level.</summary>
	public const int 	UNKNOWN_ANDROID_API_LEVEL 				= -666;

	/// <summary>Android API 15: Android 4.0.3 and 4.0.4	</summary>
	public	const int	ANDROID_API_15_ICE_CREAM_SANDWICH_MR1 	= 15;

	/// <summary>The android API level.</summary>
	private static int									m_apiLevel	= ANDROID_API_UNINITIALIZED;

	public static int apiLevel {
		get {
			if( m_apiLevel == ANDROID_API_UNINITIALIZED )
			{
				m_apiLevel = getAndroidAPILevel();
			}
			return m_apiLevel;
		}
		private set {
			m_apiLevel = value;
		}
	}
	
	/// <summary>Gets the android API level.</summary>
	/// <returns>The android API level.</returns>
	private static int getAndroidAPILevel()
	{
		// See these:
		// http://stackoverflow.com/a/5280042
		// http://developer.android.com/reference/android/os/Build.VERSION_CODES.html#ICE_CREAM_SANDWICH_MR1

		// Get a reference to the external class
		IntPtr javaBuildVersionClass = AndroidJNI.FindClass("android.os.Build$VERSION");
		#if UNITY_EDITOR
		Debug.Log("javaBuildVersionClass = "+javaBuildVersionClass+".");
		#endif
		// Get a reference to its static field
		IntPtr fieldIntPtr = AndroidJNI.GetStaticFieldID(javaBuildVersionClass,"SDK_INT","I");
		#if UNITY_EDITOR
		Debug.Log("fieldIntPtr = "+fieldIntPtr+".");
		#endif
		// Now get the value it holds
		int apiLevel = AndroidJNI.GetStaticIntField(javaBuildVersionClass,fieldIntPtr);

		#if UNITY_EDITOR
		Debug.Log("apiLevel = " +  apiLevel  + ".");
		#endif

		return apiLevel;
	}

}
