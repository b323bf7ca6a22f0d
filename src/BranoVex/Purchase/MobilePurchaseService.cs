/*
 * Runs the store-independent purchase flow: buying consumables through the IAP plugin, sending
 * store receipts to the server, granting rewards and remembering validated order ids across
 * sessions. Server purchase configuration is the entry point, and the first one received calls the
 * subclass's InitializePurchaseService. Once the subclass reports billing enabled,
 * LoadPurchaseReceipts requests product data for the configured ids, retrying every 5 s on
 * failure, and then calls RevalidatePurchaseReceipts. Subclasses pass receipts to
 * OnReceivedPurchaseReceipt; the server's answer reaches OnReceiptValidation. The fields
 * isPurchasing, showValidationError and the loading popup link the store purchase to that answer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Analytics;
using BranoVex.Config;
using BranoVex.GameState;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.InAppPurchase;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Player;
using BranoVex.Util;
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.Interface.Views;
using UnityEngine;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.EventDispatcher;
using Prime31;

namespace BranoVex.Purchase
{
	public abstract class MobilePurchaseService : InitializeDependency, IMobilePurchaseService
	{
		protected abstract void InitializePurchaseService();

		protected abstract void RevalidatePurchaseReceipts();

		protected abstract void ConsumeProduct(string productId);

		/// <summary>
		/// Loaded from PlayerPrefs in Initialize and extended on each successful validation;
		/// subclasses skip orders listed here when revalidating.
		/// </summary>
		protected List<string> ValidatedOrderIds = new List<string>();
		
		protected readonly BranoVexConfig Config;

		/// <summary>
		/// Error codes passed as parameters into the failure popup text.
		/// </summary>
		private const int ERROR_VALIDATING_RECEIPT_CODE = 0;
		private const int SERVER_UPDATED_DURING_PURCHASE_ERROR = 1;
		private const int REPEAT_REQUEST_PRODUCT_DATA_MS = 5000;

		/// <summary>
		/// PlayerPrefs key whose value is every validated order id joined with ':'.
		/// </summary>
		private const string CONSUMED_ORDER_IDS_PREF = "CONSUMED_ORDER_IDS";

		private bool BillingEnabled;
		/// <summary>
		/// Set when a user-started purchase finishes and cleared after any validation answer, so
		/// failures during background revalidation show no popup.
		/// </summary>
		private bool showValidationError;
		private DateTime validatingStartTime;
		
		private bool isPurchasing;
		private DateTime purchaseStartTime;
		private ControllerCommonPopupMessage loadingAppStorePopup;
		
		readonly Dictionary<string, PurchaseConfigPacketData> purchaseConfigs = new Dictionary<string, PurchaseConfigPacketData>();

		private readonly IGuiService guiService;
		private readonly IPlayerService playerService;
		private readonly IServiceIAP serviceIAP;
		protected readonly UnityTaskManager TaskManager;
		private readonly Connection connection;
		private readonly AnalyticsManager analyticsManager;
		private readonly ServiceGameState gameState;
	
		private bool isInitialized;
		
		/// <summary>
		/// Moves from WAITING_FOR_BILLING_ENABLED to LOADING_RECEIPTS on the first billing enable,
		/// then to REVALIDATION_SUCCESS once product data arrives; only the first transition is
		/// guarded.
		/// </summary>
		private RevalidateReceiptState revalidateReceiptState = RevalidateReceiptState.WAITING_FOR_BILLING_ENABLED;
		private enum RevalidateReceiptState
		{
			WAITING_FOR_BILLING_ENABLED,
			LOADING_RECEIPTS,
			REVALIDATION_SUCCESS		
		}
		
		protected MobilePurchaseService(BranoVexConfig config, IGuiService guiService, IServiceIAP serviceIAP, IPlayerService playerService, UnityTaskManager taskManager, Connection connection, AnalyticsManager analyticsManager, ServiceGameState gameState)
		{
			Config = config;
			this.guiService = guiService;
			this.playerService = playerService;
			TaskManager = taskManager;
			this.connection = connection;
			this.analyticsManager = analyticsManager;
			this.gameState = gameState;
			this.serviceIAP = serviceIAP;
		}

		// Initalization
		public void Initialize()
		{
			LoadValidatedOrderIds();
		}
		
		[EventListener]
		protected void OnApplicationPause(UnityApplicationPauseEvent evt)
		{
			// On every resume the receipts are requested again, whatever the revalidation state.
			if(!evt.IsPaused)
			{
				LoadPurchaseReceipts();
			}
		}

		[PacketListener]
		protected void OnReceiptValidation(SM_PURCHASE_RESULT purchaseResultPacket)
		{
			if(PurchaseConfigDoesNotExist(purchaseResultPacket.productId))
			{
				Debug.LogError("Validating purchase after a server restart which doesn't exist on the client anymore! Error code " + SERVER_UPDATED_DURING_PURCHASE_ERROR);
				ShowMessage(GameDataKey.Purchase_FailedTitle, GameDataKey.Purchase_Error, SERVER_UPDATED_DURING_PURCHASE_ERROR);
			}
			
			// On success the reward is granted, the order id is stored so it is not resent, and
			// the price is reported in USD.
			if(purchaseResultPacket.success)
			{
				PurchaseConfigPacketData purchaseConfig = purchaseConfigs[purchaseResultPacket.productId];
				UpdatePlayerPurchaseReward(purchaseConfig);
				SaveValidatedOrderId(purchaseResultPacket.transactionId);

				analyticsManager.ReportPurchase(purchaseConfig.productId, "USD", purchaseConfig.usdPrice, purchaseResultPacket.transactionId,
					playerService.IsFBConnected(), playerService.GetGamesPlayed(), playerService.GetGamesWon(), playerService.GetPlayerChips(), gameState.GameState);
				Debug.Log("Successfully validated purchase: " + purchaseResultPacket.transactionId);
			}
			else if(showValidationError && !purchaseResultPacket.success)
			{
				Debug.LogError("Error validating receipt");
				ShowMessage(GameDataKey.Purchase_FailedTitle, GameDataKey.Purchase_Error, ERROR_VALIDATING_RECEIPT_CODE);
			}
			
			showValidationError = false;
			// Time is measured from the most recent OnReceivedPurchaseReceipt call, so with
			// several receipts in flight it counts from the last one sent.
			analyticsManager.ReportTimeToValidateReceipt((DateTime.Now - validatingStartTime).TotalSeconds, Application.internetReachability);
		}

		protected void OnReceivedPurchaseReceipt(string productId, Packet validationPacket)
		{
			// The product is consumed before the server answers; the order id is saved to
			// ValidatedOrderIds only after a successful validation.
			ConsumeProduct(productId);

			validatingStartTime = DateTime.Now;
			connection.SendPacket(validationPacket);
		}

		private bool PurchaseConfigDoesNotExist(string productId)
		{
			return !purchaseConfigs.ContainsKey(productId);
		}
		
		private void UpdatePlayerPurchaseReward(PurchaseConfigPacketData config, bool remove = false)
		{
			// The cast truncates the bonus product before the sign is applied, e.g. baseCnt 1000
			// with defaultBonusMod 1.5 gives 1500, or -1500 when remove is true.
			int rewardAmount = (int) (config.baseCnt * config.defaultBonusMod) * (remove ? -1 : 1);

			DataContainer<AppProduct> appProductData = serviceIAP.GetAppProduct(config.productId);
			if (appProductData != null)
			{
				// When adding bonus for a sale, we want this to be the amount after the sale precent.
                rewardAmount = (int)(rewardAmount * appProductData.Data.SaleBonusPrecentage);
			}

			// Product types other than CHIPS and PREMIUM_CURRENCY grant nothing.
			switch(config.productType)
			{
				case ProductType.CHIPS:
					playerService.AddChips(rewardAmount);
					break;
				case ProductType.PREMIUM_CURRENCY:
					playerService.AddPremiumCurrency(rewardAmount);
					break;
			}
		}

		private void LoadValidatedOrderIds()
		{
			string validatedOrderIdStr = PlayerPrefs.GetString(CONSUMED_ORDER_IDS_PREF, string.Empty);
			// Splits the stored string back into ids, e.g. "a:b" gives "a" and "b"; duplicates are
			// not filtered.
			foreach(string orderId in validatedOrderIdStr.Split(':'))
			{
				ValidatedOrderIds.Add(orderId);	
			}
		}
		
		private void SaveValidatedOrderId(string consumedOrderId)
		{
			// The whole list is rewritten on each save, e.g. stored ids a, b plus new id c is
			// saved as "a:b:c", so the stored string grows with every validated order.
			ValidatedOrderIds.Add(consumedOrderId);
			
			string validatedOrderIdStr = ValidatedOrderIds[0];
			for(int i = 1; i < ValidatedOrderIds.Count; i++)
			{
				validatedOrderIdStr += ":" + ValidatedOrderIds[i];	
			}
			PlayerPrefs.SetString(CONSUMED_ORDER_IDS_PREF, validatedOrderIdStr);
		}
		
		// Revalidating purchases 
		protected void SetBillingEnabled(bool enabled)
		{
			Debug.Log("Setting MobilePurchaseService BillingEnabled: " + enabled);
			BillingEnabled = enabled;
			
			// Only the first enable while waiting starts receipt loading, with a zero-delay task;
			// later calls just update the flag.
			if(enabled && revalidateReceiptState == RevalidateReceiptState.WAITING_FOR_BILLING_ENABLED)
			{
				revalidateReceiptState = RevalidateReceiptState.LOADING_RECEIPTS;
				TaskManager.AddTask(LoadPurchaseReceipts, 0, false);
			}
		}

		[PacketListener]
		protected void OnReceivedPurchaseConfig(SM_PURCHASES_CONFIGURATION purchaseConfigPacket)
		{
			// Each packet replaces the whole configuration, so ids missing from the newest packet
			// count as nonexistent in OnReceiptValidation.
			purchaseConfigs.Clear();
			foreach (PurchaseConfigPacketData purchaseConfig in purchaseConfigPacket.purchaseConfiguration)
			{
				purchaseConfigs[purchaseConfig.productId] = purchaseConfig;
			}

			// The subclass's store setup runs once, on the first configuration received.
			if(!isInitialized)
			{
				isInitialized = true;
				InitializePurchaseService();
			}
		}
		
		private void LoadPurchaseReceipts()
		{
			var productIds = purchaseConfigs.Values.Select(purchaseConfig => purchaseConfig.productId).ToArray();
			// A null result is treated as failure and retried after
			// REPEAT_REQUEST_PRODUCT_DATA_MS; any list, even an empty one, completes the load and
			// starts subclass revalidation.
			IAP.requestProductData(productIds, productIds, (List<IAPProduct> mobileProductInfos) =>
				{
					if(mobileProductInfos == null)
					{
						Debug.Log(string.Format("Failed to request product data and purchase receipts, trying again in {0}ms", REPEAT_REQUEST_PRODUCT_DATA_MS));
						TaskManager.AddTask(LoadPurchaseReceipts, REPEAT_REQUEST_PRODUCT_DATA_MS, false);
					}
					else
					{
						revalidateReceiptState = RevalidateReceiptState.REVALIDATION_SUCCESS;
						RevalidatePurchaseReceipts();
					}
				});
		}
		
		// Making a purchase
		public void PurchaseProduct(string productId)
		{
			Debug.Log("Attempting to purchase product: " + productId + ", BillingEnabled: " + BillingEnabled);
			
			// Checks run in order: a purchase in progress only logs, the editor and disabled
			// billing each show a failure popup, and only otherwise is the store opened.
			if(isPurchasing)
			{
				Debug.LogError("Attempting to start a purchase when one is already in progress! This should not be happening");
			}
			else if (Application.isEditor)
			{
				ShowMessage(GameDataKey.Purchase_FailedTitle, GameDataKey.Purchase_FailedEditor);
			} else if (!BillingEnabled)
			{
				ShowMessage(GameDataKey.Purchase_FailedTitle, GameDataKey.Purchase_FailedBillingDisabled);
			}
			else
			{
				OpenAppStoreForProduct(productId);
			}
		}

		private void OpenAppStoreForProduct(string productId)
		{
			// The completion callback carries the product id so the result can be matched to the
			// product.
			IAP.purchaseConsumableProduct(productId, (bool success, string error) =>
			{ 
				OnPurchaseComplete(success, error, productId);
			});
			
			// isPurchasing is read by the popup callback and cleared in OnPurchaseComplete.
			isPurchasing = true;
			purchaseStartTime = DateTime.Now;

			analyticsManager.ReportOpenAppStore(productId);
			
			// Purchasing takes about 1 second, if someone has the app loading screen up for a long time we want to tell
			// them if it's still loading, but don't bother with it if it's a fast callback
			guiService.ShowGenericPopup(new PopupCommonMessageData
			{
				ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonOk),
				Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.Purchase_ProgressTitle),
				Message = GameDataKeyHelper.ToLocalizationText (GameDataKey.Purchase_ProgressMessage)
			}, false, OnLoadingAppStorePopupEnabled);
		}

		[EventListener]
		private void OnApplicationPaused(UnityApplicationPauseEvent pausedEvent)
		{
			// Returning from the store UI closes the loading popup.
			if(!pausedEvent.IsPaused)
			{
				DisableLoadingAppStorePopup();
			}
		}
		
		private void OnLoadingAppStorePopupEnabled(ControllerCommonPopupMessage loadingAppStorePopup)
		{
			// If the purchase already finished before the popup was ready, it is closed
			// immediately; otherwise it is kept so DisableLoadingAppStorePopup can close it later.
			if(!isPurchasing)
			{
				loadingAppStorePopup.Disable();
			}
			else
			{
				this.loadingAppStorePopup = loadingAppStorePopup;
			}
		}

		private void DisableLoadingAppStorePopup()
		{
			if(loadingAppStorePopup != null)
			{
				loadingAppStorePopup.Disable();
				loadingAppStorePopup = null;
			}
		}
		
		/// <summary>
		/// Clearing isPurchasing and setting showValidationError here makes a rejected receipt from
		/// this purchase show an error popup.
		/// </summary>
		private void OnPurchaseComplete(bool success, string error, string productId)
		{
			isPurchasing = false;
			showValidationError = true;
			DisableLoadingAppStorePopup();

			AppStorePurchaseResult purchaseResult = AppStorePurchaseResult.SUCCESS;
			// A failure with null or empty error text is reported as SUCCESS.
			if(!success && !string.IsNullOrEmpty(error))
			{
				purchaseResult = GetPurchaseError(error);
			}

			ProcessPurchaseResult(productId, purchaseResult);
			Debug.Log("Finished Purchasing with result: " + purchaseResult);
			
			analyticsManager.ReportTimeToPurchase(productId, (DateTime.Now - purchaseStartTime).TotalSeconds, Application.internetReachability, purchaseResult);
		}

		private void ProcessPurchaseResult(string productId, AppStorePurchaseResult purchaseResult)
		{
			// Only OTHER and ITEM_ALREADY_OWNED show a popup; already owned also consumes the
			// product.
			switch(purchaseResult)
			{
				case AppStorePurchaseResult.OTHER:
					ShowMessage (GameDataKey.Purchase_FailedTitle, GameDataKey.Purchase_StoreError);
					break;
				case AppStorePurchaseResult.ITEM_ALREADY_OWNED:
					ShowMessage (GameDataKey.Purchase_FailedTitle, GameDataKey.PurchaseError_ItemAlreadyOwn);
					ConsumeProduct(productId);
					break;
			}
		}

		private AppStorePurchaseResult GetPurchaseError(string error)
		{
			// Case-sensitive substring checks, first match wins, e.g. "User canceled" maps to
			// USER_CANCELLED and unrecognised text to OTHER.
			AppStorePurchaseResult purchaseResult = AppStorePurchaseResult.OTHER;
			
			if(error.Contains("canceled"))
			{
				purchaseResult = AppStorePurchaseResult.USER_CANCELLED;
			}
			else if(error.Contains("Cannot connect"))
			{
				purchaseResult = AppStorePurchaseResult.CAN_NOT_CONNECT;
			}
			else if(error.Contains("Item Already Owned"))
			{
				purchaseResult = AppStorePurchaseResult.ITEM_ALREADY_OWNED;
			}

			return purchaseResult;
		}

		/// <summary>
		/// messageParams are formatted into the localized message, e.g. an error code.
		/// </summary>
		private void ShowMessage(GameDataKey title, GameDataKey message, params object[] messageParams)
		{
			guiService.ShowGenericPopup(new PopupCommonMessageData
			{
				Closable = true,
				
				Title = GameDataKeyHelper.ToLocalizationText(title),
				Message = GameDataKeyHelper.ToLocalizationText (message, messageParams),
				ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonOk),
			});
		}
	}
}
