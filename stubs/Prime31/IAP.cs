// Stand-in for Prime31's IAP combo, Android side: product requests and consumable purchases go through
// the GoogleIAB stand-in (which answers unpaid unless a test says otherwise).
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class IAP
	{
		private static List<GooglePurchase> _androidPurchasedItems = new List<GooglePurchase>();

		public static List<GooglePurchase> androidPurchasedItems
		{
			get { return _androidPurchasedItems; }
			set { _androidPurchasedItems = value; }
		}

		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			GoogleIAB.queryInventory(androidSkus, skuInfos =>
			{
				var products = new List<IAPProduct>();
				foreach (var sku in skuInfos)
				{
					products.Add(new IAPProduct { productId = sku.productId, title = sku.title });
				}
				completionHandler(products);
			});
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			GoogleIAB.purchaseProduct(productId, completionHandler);
		}
	}
}
