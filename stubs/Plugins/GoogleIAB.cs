// Stand-in for the Prime31 Google In-App Billing plug-in: answers like a store that is never paid.
// init reports billing supported, queryInventory lists the asked products with a placeholder price and
// no purchases, purchaseProduct fails. Only a test can mark a product bought (GoogleIAB.testMarkBought);
// nothing in a start program, setting or argument does. Answers come on a later frame, as the store's
// do. Every call is reported to the host as "[billing] ...".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		// Same placeholder price for every product: the stand-in has no price list.
		private const string PLACEHOLDER_PRICE = "$1.99";
		// Google Play's response code for a purchase the user did not complete.
		private const int RESPONSE_USER_CANCELED = 1;

		private static bool initialized;
		// Products a test marked bought and that are not consumed yet: these are the owned products.
		private static readonly HashSet<string> boughtProducts = new HashSet<string>();

		static GoogleIAB()
		{
			Engine.onReset += clear;
		}

		private static void clear()
		{
			initialized = false;
			boughtProducts.Clear();
		}

		/// <summary>
		/// FOR TESTS ONLY: marks a product as paid, so purchaseProduct succeeds for it and queryInventory
		/// lists it as owned until it is consumed. The game never calls this; no start program, setting or
		/// argument may call it either (the billing stand-in answers unpaid).
		/// </summary>
		public static void testMarkBought(string productId)
		{
			boughtProducts.Add(productId);
			Engine.report("[billing] test marked bought: " + productId);
		}

		public static void init(string publicKey)
		{
			initialized = true;
			Engine.report("[billing] init: billing supported");
			Engine.afterFrames(1, GoogleIABManager.raiseBillingSupported);
		}

		public static void queryInventory(string[] productIds)
		{
			if (!initialized)
			{
				Engine.report("[billing] queryInventory failed: billing not initialised");
				Engine.afterFrames(1, () => GoogleIABManager.raiseQueryInventoryFailed("billing not initialised"));
				return;
			}

			List<GoogleSkuInfo> skus = new List<GoogleSkuInfo>();
			List<GooglePurchase> purchases = new List<GooglePurchase>();
			foreach (string productId in productIds)
			{
				skus.Add(new GoogleSkuInfo(productId, PLACEHOLDER_PRICE));
				if (boughtProducts.Contains(productId))
				{
					purchases.Add(new GooglePurchase(productId, GooglePurchase.GooglePurchaseState.Purchased));
				}
			}

			Engine.report("[billing] queryInventory " + string.Join(", ", productIds) + ": " + skus.Count + " products, "
				+ purchases.Count + " owned");
			Engine.afterFrames(1, () => GoogleIABManager.raiseQueryInventorySucceeded(purchases, skus));
		}

		public static void purchaseProduct(string productId)
		{
			if (!initialized)
			{
				Engine.report("[billing] purchaseProduct " + productId + ": failed, billing not initialised");
				Engine.afterFrames(1, () => GoogleIABManager.raisePurchaseFailed("billing not initialised", RESPONSE_USER_CANCELED));
				return;
			}

			if (boughtProducts.Contains(productId))
			{
				Engine.report("[billing] purchaseProduct " + productId + ": purchased (marked bought by a test)");
				GooglePurchase purchase = new GooglePurchase(productId, GooglePurchase.GooglePurchaseState.Purchased);
				Engine.afterFrames(1, () => GoogleIABManager.raisePurchaseSucceeded(purchase));
			}
			else
			{
				Engine.report("[billing] purchaseProduct " + productId + ": failed, not paid");
				Engine.afterFrames(1, () => GoogleIABManager.raisePurchaseFailed("purchase of " + productId + " not completed", RESPONSE_USER_CANCELED));
			}
		}

		public static void consumeProduct(string productId)
		{
			if (boughtProducts.Remove(productId))
			{
				// The game does not listen for a successful consume, so only the report tells it.
				Engine.report("[billing] consumeProduct " + productId + ": consumed, no longer owned");
			}
			else
			{
				Engine.report("[billing] consumeProduct " + productId + ": failed, not owned");
				Engine.afterFrames(1, () => GoogleIABManager.raiseConsumePurchaseFailed(productId + " is not owned"));
			}
		}
	}

	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void raiseBillingSupported()
		{
			if (billingSupportedEvent != null) billingSupportedEvent();
		}

		internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}

		internal static void raiseQueryInventoryFailed(string error)
		{
			if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
		}

		internal static void raisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		internal static void raisePurchaseFailed(string error, int responseCode)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(error, responseCode);
		}

		internal static void raiseConsumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
		}
	}

	public class GooglePurchase
	{
		// The stand-in only ever hands out purchased products.
		public enum GooglePurchaseState
		{
			Purchased
		}

		public string productId { get; private set; }
		public GooglePurchaseState purchaseState { get; private set; }

		/// <summary>
		/// Reads "productId"; the state is Purchased.
		/// </summary>
		public GooglePurchase(Dictionary<string, object> dict)
		{
			object value;
			if (dict.TryGetValue("productId", out value) && value != null)
			{
				productId = value.ToString();
			}
			purchaseState = GooglePurchaseState.Purchased;
		}

		internal GooglePurchase(string productId, GooglePurchaseState purchaseState)
		{
			this.productId = productId;
			this.purchaseState = purchaseState;
		}
	}

	public class GoogleSkuInfo
	{
		public string productId { get; private set; }
		public string price { get; private set; }

		internal GoogleSkuInfo(string productId, string price)
		{
			this.productId = productId;
			this.price = price;
		}
	}
}
