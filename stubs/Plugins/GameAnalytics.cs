// Stand-in for the GameAnalytics SDK pieces the game calls and src/GameAnalyticsSDK lacks (the GameAnalytics
// API class, GA_Wrapper and the GameAnalyticsSDK.Setup namespace): every event is reported
// ("[analytics] ..."). Nothing is sent anywhere.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName)
		{
			GA_Design.NewEvent(eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			GA_Design.NewEvent(eventName, eventValue);
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType)
		{
			GA_Wrapper.addBusinessEvent(currency, amount, itemType, itemId, cartType);
		}
	}

	public static class GA_Wrapper
	{
		public static void AddDesignEvent(string eventName)
		{
			record("design " + eventName);
		}

		public static void AddDesignEvent(string eventName, float eventValue)
		{
			record("design " + eventName + " = " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public static void AddErrorEvent(GA_Error.GAErrorSeverity severity, string message)
		{
			record("error " + severity + " " + message);
		}

		internal static void addBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			record("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
		}

		private static void record(string analyticsEvent)
		{
			Engine.report("[analytics] " + analyticsEvent);
		}
	}
}

namespace GameAnalyticsSDK.Setup
{
	// Placeholder: GA_Design.cs has `using GameAnalyticsSDK.Setup;` and a namespace exists only when it
	// holds a type.
	internal static class SetupPlaceholder
	{
	}
}
