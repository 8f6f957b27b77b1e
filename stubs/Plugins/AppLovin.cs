// Stand-in for the AppLovin plug-in: once the SDK is initialised ads are ready. Answers go, as the plug-in's
// do, by name: SendMessage("onAppLovinEventReceived", event) to the GameObject named in SetUnityAdListener,
// on a later frame: "LOADEDREWARDED" after LoadRewardedInterstitial, "REWARDAPPROVED" when a rewarded ad has
// been watched. Showing an ad is reported ("[ads] ..."). No ad is fetched or played.
using UnityEngine;

public static class AppLovin
{
	private const string LISTENER_METHOD = "onAppLovinEventReceived";

	private static bool initialized;
	private static string listenerName;

	static AppLovin()
	{
		Engine.onReset += () => { initialized = false; listenerName = null; };
	}

	public static void InitializeSdk()
	{
		initialized = true;
		Engine.report("[ads] AppLovin initialised");
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static void PreloadInterstitial()
	{
	}

	public static void LoadRewardedInterstitial()
	{
		if (!initialized)
		{
			return;
		}
		Engine.afterFrames(1, () => sendEvent("LOADEDREWARDED"));
	}

	public static void ShowInterstitial()
	{
		if (!initialized)
		{
			Engine.report("[ads] AppLovin interstitial: SDK not initialised");
			return;
		}
		Engine.report("[ads] AppLovin interstitial shown");
		Engine.afterFrames(1, () => Engine.report("[ads] AppLovin interstitial closed"));
	}

	public static void ShowRewardedInterstitial()
	{
		if (!initialized)
		{
			Engine.report("[ads] AppLovin rewarded interstitial: SDK not initialised");
			return;
		}
		Engine.report("[ads] AppLovin rewarded interstitial shown");
		Engine.afterFrames(1, () =>
		{
			Engine.report("[ads] AppLovin rewarded interstitial watched");
			sendEvent("REWARDAPPROVED");
		});
	}

	private static void sendEvent(string appLovinEvent)
	{
		GameObject listener = listenerName != null ? GameObject.Find(listenerName) : null;
		if (listener == null)
		{
			Engine.report("[ads] AppLovin event " + appLovinEvent + " lost: no listener object \"" + listenerName + "\"");
			return;
		}
		listener.SendMessage(LISTENER_METHOD, appLovinEvent, SendMessageOptions.DontRequireReceiver);
	}
}
