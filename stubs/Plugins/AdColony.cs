// Stand-in for the AdColony plug-in: once configured, every configured zone has a video ready. Showing one
// is reported ("[ads] ...") and plays out on later frames with the callbacks of a watched ad:
// OnVideoStarted, then OnVideoFinished(true), then for a V4VC (rewarded) video OnV4VCResult(true, name,
// amount). No ad is fetched or played.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adShown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	// The reward of the stand-in's V4VC zones (the real one comes from the ad network's settings).
	private const string V4VC_REWARD_NAME = "coins";
	private const int V4VC_REWARD_AMOUNT = 25;

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;

	private static readonly List<string> configuredZones = new List<string>();
	private static bool showing;

	static AdColony()
	{
		Engine.onReset += () => { configuredZones.Clear(); showing = false; };
	}

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		configuredZones.Clear();
		configuredZones.AddRange(zoneIds);
		Engine.report("[ads] AdColony configured (" + appVersion + ", " + zoneIds.Length + " zones)");
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return configuredZones.Contains(zoneId) && !showing;
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return IsVideoAvailable(zoneId);
	}

	public static bool ShowVideoAd(string zoneId)
	{
		return show(zoneId, false);
	}

	public static bool ShowV4VC(bool popupConfirmation, string zoneId)
	{
		return show(zoneId, true);
	}

	private static bool show(string zoneId, bool rewarded)
	{
		string what = rewarded ? "V4VC video" : "video";
		if (!IsVideoAvailable(zoneId))
		{
			Engine.report("[ads] AdColony " + what + " (zone " + zoneId + "): not available");
			return false;
		}

		showing = true;
		Engine.report("[ads] AdColony " + what + " shown (zone " + zoneId + ")");
		Engine.afterFrames(1, () =>
		{
			if (OnVideoStarted != null) OnVideoStarted();
		});
		Engine.afterFrames(2, () =>
		{
			showing = false;
			Engine.report("[ads] AdColony " + what + " watched (zone " + zoneId + ")"
				+ (rewarded ? ": reward " + V4VC_REWARD_AMOUNT + " " + V4VC_REWARD_NAME : ""));
			if (OnVideoFinished != null) OnVideoFinished(true);
			if (rewarded && OnV4VCResult != null) OnV4VCResult(true, V4VC_REWARD_NAME, V4VC_REWARD_AMOUNT);
		});
		return true;
	}
}
