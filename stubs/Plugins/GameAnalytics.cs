// Stand-in for the GameAnalytics SDK pieces the game calls and src/GameAnalyticsSDK lacks (the GameAnalytics
// API class, GA_Wrapper and the GameAnalyticsSDK.Setup namespace): every event is recorded in
// GA_Wrapper.recordedEvents for the run (cleared by Engine.reset) and reported ("[analytics] ..."). Nothing
// is sent anywhere.
using System.Collections.Generic;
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
		/// <summary>
		/// FOR THE HOST AND TESTS: every event of the run, in order, as the text that was reported
		/// (without the "[analytics] " tag), e.g. "design Progress: Played game 1",
		/// "design results:score per play:Bat = 1200", "business USD 199 coinPack iap001 shop",
		/// "error GAErrorSeverityError message".
		/// </summary>
		public static readonly List<string> recordedEvents = new List<string>();

		static GA_Wrapper()
		{
			Engine.onReset += () => recordedEvents.Clear();
		}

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
			recordedEvents.Add(analyticsEvent);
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
