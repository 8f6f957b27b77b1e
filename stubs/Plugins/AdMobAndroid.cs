// Stand-in for the Prime31 AdMob plug-in for Android: a requested interstitial is ready at once; showing it
// is reported ("[ads] ...") and it closes on a later frame, as a watched ad would. No ad is fetched.
using UnityEngine;

namespace Prime31
{
	public static class AdMobAndroid
	{
		private static bool interstitialLoaded;
		private static bool showing;

		static AdMobAndroid()
		{
			Engine.onReset += () => { interstitialLoaded = false; showing = false; };
		}

		public static void requestInterstital(string adUnitId)
		{
			interstitialLoaded = true;
			Engine.report("[ads] AdMob interstitial requested (unit \"" + adUnitId + "\"): ready");
		}

		public static bool isInterstitalReady()
		{
			return interstitialLoaded && !showing;
		}

		public static void displayInterstital()
		{
			if (!isInterstitalReady())
			{
				Engine.report("[ads] AdMob displayInterstital: no interstitial ready");
				return;
			}

			// A shown interstitial is used up; the next one needs a new request.
			interstitialLoaded = false;
			showing = true;
			Engine.report("[ads] AdMob interstitial shown");
			Engine.afterFrames(1, () =>
			{
				showing = false;
				Engine.report("[ads] AdMob interstitial closed");
			});
		}
	}
}
