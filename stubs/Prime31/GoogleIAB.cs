// Stand-in for Prime31's GoogleIAB (Google Play billing). It answers unpaid: billing reports supported,
// every purchase fails (no store can take payment here: "Billing Unavailable") through GoogleIABManager.purchaseFailedEvent. Only a test's own call to
// TestMakeNextPurchaseSucceed makes the next purchase succeed. Owned items are kept in IAP.androidPurchasedItems.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		public const int BillingUnavailableResponse = 3;
		public const string BillingUnavailableError = "Unable to buy item (response: 3:Billing Unavailable)";

		private static bool nextPurchaseSucceeds;
		private static int lastOrder;

		/// <summary>For tests only: the next purchase is granted instead of failing.</summary>
		public static void TestMakeNextPurchaseSucceed()
		{
			nextPurchaseSucceeds = true;
		}

		public static void init(string publicKey)
		{
			Debug.Log("[GoogleIAB] init");
			AbstractManager.Post(GoogleIABManager.RaiseBillingSupported);
		}

		public static void unbindService()
		{
			Debug.Log("[GoogleIAB] unbind service");
		}

		public static void consumeProduct(string sku)
		{
			Debug.Log("[GoogleIAB] consume " + sku);
			AbstractManager.Post(() =>
			{
				var owned = IAP.androidPurchasedItems.Find(p => p.productId == sku);
				if (owned == null)
				{
					GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
				}
				else
				{
					IAP.androidPurchasedItems.Remove(owned);
					GoogleIABManager.RaiseConsumePurchaseSucceeded(owned);
				}
			});
		}

		internal static void queryInventory(string[] skus, Action<List<GoogleSkuInfo>> answered)
		{
			Debug.Log("[GoogleIAB] query inventory: " + string.Join(",", skus));
			AbstractManager.Post(() =>
			{
				var skuInfos = new List<GoogleSkuInfo>();
				foreach (var sku in skus)
				{
					// The title is the sku itself, where a store would give the product's listed
					// title, and no price or description is filled.
					skuInfos.Add(new GoogleSkuInfo { productId = sku, title = sku });
				}
				GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(IAP.androidPurchasedItems), skuInfos);
				answered(skuInfos);
			});
		}

		internal static void purchaseProduct(string sku, Action<bool, string> answered)
		{
			Debug.Log("[GoogleIAB] purchase " + sku);
			// The flag is read and cleared at call time, not when the answer runs, so only the one
			// purchase made right after TestMakeNextPurchaseSucceed is granted.
			bool succeeds = nextPurchaseSucceeds;
			nextPurchaseSucceeds = false;
			AbstractManager.Post(() =>
			{
				if (!succeeds)
				{
					GoogleIABManager.RaisePurchaseFailed(BillingUnavailableError, BillingUnavailableResponse);
					answered(false, BillingUnavailableError);
					return;
				}

				string orderId = "TEST." + DateTime.UtcNow.Ticks + "." + (++lastOrder);
				var purchase = new GooglePurchase
				{
					orderId = orderId,
					productId = sku,
					purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
					originalJson = string.Format("{{\"orderId\":\"{0}\",\"productId\":\"{1}\",\"purchaseState\":0,\"purchaseToken\":\"test-{0}\"}}", orderId, sku),
					signature = "test-signature"
				};
				IAP.androidPurchasedItems.Add(purchase);
				GoogleIABManager.RaisePurchaseSucceeded(purchase);
				answered(true, null);
			});
		}
	}
}
