/*
 * Asks a Java plugin class, through Unity's Android bridge, whether an app is installed, passing
 * the current activity; if that call throws, the message is logged and false is returned.
 */
using UnityEngine;
public class AppHook : MonoBehaviour {
	public static bool TestIfSchoolIsInstalled(){
		bool resultType = false;
		string output = string.Empty;
		AndroidJavaClass actUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = actUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject mPlugin = new AndroidJavaClass("com.valvorio.apphook.HookingClass");
		try {
			resultType = mPlugin.CallStatic<bool>("isInstalled",currentActivity);
		} catch (System.Exception e) {
			output += "ERROR invoking Test" + e.Message;
			Debug.Log(output);
		}
		return resultType;
	}
}
