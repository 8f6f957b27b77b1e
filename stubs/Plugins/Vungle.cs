// Stand-in for the Vungle plug-in (the cross-platform Vungle class and VungleAndroid): once initialised a
// video is ready; playing one is reported ("[ads] ...") and ends on a later frame. Vungle forwards to
// VungleAndroid, the platform the game runs on. No ad is fetched or played.
using UnityEngine;

public static class Vungle
{
	public static void init(string androidAppId, string iosAppId)
	{
		VungleAndroid.init(androidAppId);
	}

	public static bool isAdvertAvailable()
	{
		return VungleAndroid.isVideoAvailable();
	}

	public static void setSoundEnabled(bool isEnabled)
	{
		VungleAndroid.setSoundEnabled(isEnabled);
	}

	public static void playAd(bool incentivized, string user, int orientation)
	{
		VungleAndroid.playAd(incentivized, user);
	}
}

public static class VungleAndroid
{
	private static bool initialized;
	private static bool showing;
	private static bool soundEnabled = true;

	static VungleAndroid()
	{
		Engine.onReset += () => { initialized = false; showing = false; soundEnabled = true; };
	}

	public static void init(string appId)
	{
		initialized = true;
		Engine.report("[ads] Vungle initialised");
	}

	public static bool isVideoAvailable()
	{
		return initialized && !showing;
	}

	public static void setSoundEnabled(bool isEnabled)
	{
		soundEnabled = isEnabled;
	}

	public static void playAd(bool incentivized, string user)
	{
		if (!isVideoAvailable())
		{
			Engine.report("[ads] Vungle playAd: no video available");
			return;
		}

		showing = true;
		Engine.report("[ads] Vungle video shown" + (soundEnabled ? "" : " (sound off)"));
		Engine.afterFrames(1, () =>
		{
			showing = false;
			Engine.report("[ads] Vungle video closed");
		});
	}

	public static void onPause()
	{
	}

	public static void onResume()
	{
	}
}
