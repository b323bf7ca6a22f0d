/*
 * Connects the shared mobile purchase flow to Google Play billing through the Prime31 GoogleIAB
 * plugin. The base class calls InitializePurchaseService when the first purchase configuration
 * arrives. That subscribes handlers to GoogleIABManager's static events and then starts billing
 * with the configured key; if billing is reported unsupported, init is tried again two seconds
 * later. The billing-supported event lets the base class load receipts, and
 * RevalidatePurchaseReceipts resends each purchased order not yet validated as a
 * CM_GOOGLE_APP_PURCHASE packet. Consume and failure callbacks only log.
 */
using System;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Analytics;
using BranoVex.Config;
using BranoVex.GameState;
using BranoVex.Interface;
using BranoVex.InAppPurchase;
using BranoVex.Network;
using BranoVex.Player;
using BranoVex.Util;
using Calleza.Packets;
using BranoVex.Util.Extension;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.EventDispatcher;
using Prime31;
using Debug = Toolbox.Util.Debug;

namespace BranoVex.Purchase
{
    public class GooglePlayPurchaseService : MobilePurchaseService
    {
        [Inject]
        public GooglePlayPurchaseService(BranoVexConfig config, IGuiService guiService, IServiceIAP serviceIAP, IPlayerService playerService, UnityTaskManager taskManager, Connection connection, AnalyticsManager analyticsManager, ServiceGameState gameState) : base(config, guiService, serviceIAP, playerService, taskManager, connection, analyticsManager, gameState)
        {
        }

        protected override void InitializePurchaseService()
        {
            // Handlers are attached before init, so the billing-supported or not-supported result
            // that init produces has a subscriber.
            RegisterCallbacks();
            AttemptInitGooglePurchasesAgain();
        }

        private void RegisterCallbacks()
        {
            GoogleIABManager.purchaseFailedEvent += OnPurchasedFailed;
            GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
            GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
            GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;
            // Routes to the base SetBillingEnabled(true), which on the first call schedules
            // receipt loading and later revalidation.
            GoogleIABManager.billingSupportedEvent += () => SetBillingEnabled(true);
            GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
            GoogleIABManager.queryInventoryFailedEvent += OnInventoryReceivedFailed;
            GoogleIABManager.queryInventorySucceededEvent += OnInventoryReceivedSuccess;
        }

        private void OnInventoryReceivedSuccess(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
        {
            Debug.Log("Successfully queried Google Player inventory!", Debug.Tag.NONE);
        }

        protected override void RevalidatePurchaseReceipts()
        {
            List<string> productIdsToConsume = new List<string>();
            foreach (GooglePurchase purchase in IAP.androidPurchasedItems)
            {
                Debug.Log("Purchase: " + purchase, Debug.Tag.NONE);
                // Only orders still in the Purchased state whose orderId has not been saved as
                // validated are sent again; orders the server already accepted are skipped.
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased && !ValidatedOrderIds.Contains(purchase.orderId))
                {
                    // Goes through the same path as a live purchase, so the product is consumed
                    // and a validation packet is sent for each order.
                    OnPurchaseSucceeded(purchase);
                    productIdsToConsume.Add(purchase.productId);
                }
            }
        }

        private void BillingNotSupportedEvent(string msg)
        {
            Debug.Log("Billing not supported: " + msg, Debug.Tag.NONE);
            // Each failure schedules another init after 2000 ms, so retries continue for as long
            // as billing keeps being reported unsupported.
            TaskManager.AddTask(AttemptInitGooglePurchasesAgain, 2000, false);
        }

        [EventListener]
        private void OnApplicationQuit(UnityApplicationQuitEvent quitEvent)
        {
            // Releases the plugin's billing service binding when the application quits.
            GoogleIAB.unbindService();
        }

        private void AttemptInitGooglePurchasesAgain()
        {
            GoogleIAB.init(Config.PurchaseServiceConfig.GooglePlayPrivateKey);
        }

        protected override void ConsumeProduct(string purchaseId)
        {
            // The base class passes a product id here, and the plugin consumes that product.
            GoogleIAB.consumeProduct(purchaseId);
        }

        // purchase Success/Fail Messages
        private void OnInventoryReceivedFailed(string error)
        {
            Debug.LogError("An error occurred retreiving Google Play's product info: " + error);
        }

        private void OnPurchaseSucceeded(GooglePurchase purchaseInfo)
        {
            // The purchase signature goes into reciptData and the original JSON into signedData;
            // the base method consumes the product and then sends the packet to the server.
            OnReceivedPurchaseReceipt(purchaseInfo.productId, new CM_GOOGLE_APP_PURCHASE
            {
                reciptData = purchaseInfo.signature,
                signedData = purchaseInfo.originalJson,
            });
        }

        private void OnConsumeFailed(string error)
        {
            Debug.Log("An error occured conusming the product: " + error, Debug.Tag.NONE);
        }

        private void OnConsumeSucceeded(GooglePurchase purchaseInfo)
        {
            Debug.Log("Product was successfully consumed!: " + purchaseInfo, Debug.Tag.NONE);
        }

        private void OnPurchasedFailed(string error, int errorCode)
        {
            Debug.Log("Purchase failed: " + error + " errorCode: " + errorCode, Debug.Tag.NONE);
        }
    }
}
