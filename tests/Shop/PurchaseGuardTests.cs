using System;
using Prime31;
using Rummy.Tests.Jobs;
using UnityEngine;
using Xunit;

namespace Rummy.Tests.Shop
{
    /// <summary>
    /// MobilePurchaseService keeps the ids of the orders already credited (PlayerPrefs
    /// CONSUMED_ORDER_IDS): when billing starts, the store's owned purchases are sent to the server
    /// for validation again, except those orders.
    /// </summary>
    public class PurchaseGuardTests : IDisposable
    {
        private readonly Play play = new Play();

        public void Dispose()
        {
            IAP.androidPurchasedItems.Clear();
            play.Dispose();
        }

        static GooglePurchase Owned(string orderId)
        {
            return new GooglePurchase
            {
                orderId = orderId, productId = "rummy.chips.10k", purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
                originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"rummy.chips.10k\"}", signature = "signature"
            };
        }

        [Fact]
        public void OwnedPurchaseIsSentForValidationAgainUnlessItsOrderWasCredited()
        {
            PlayerPrefs.SetString("CONSUMED_ORDER_IDS", "order.credited");
            IAP.androidPurchasedItems.Add(Owned("order.credited"));
            IAP.androidPurchasedItems.Add(Owned("order.pending"));
            play.StartGame();
            play.LoginAsGuest();

            play.WaitForServer("(order 'order.pending') not validated");
            play.Game.Wait(1f);
            Assert.DoesNotContain("order.credited", play.ServerLog);
        }
    }
}
