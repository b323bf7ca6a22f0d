/*
 * Keeps the store catalogue in step with server packets. A purchase configuration packet adds,
 * refreshes or drops products, keyed by product id. Each product sits in a data container that
 * stays the same object for as long as its id is present, so views that hold it see later changes.
 * A sales packet marks products as on sale, broadcasts updates and schedules a refresh for when
 * each sale ends.
 */
using System.Collections.Generic;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Config;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using BranoVex.Network.Packets;
using BranoVex.Purchase;
using BranoVex.Sales;
using System.Linq;
using UnityEngine;
using BranoVex.Util.Extension;

namespace BranoVex.InAppPurchase
{
    [Singleton]
    public class ServiceIAP : IServiceIAP
    {
        
        /// <summary>
        /// Keyed by product id; these containers are handed out by GetAppProduct and by new-product
        /// events.
        /// </summary>
        private readonly Dictionary<string, DataContainer<AppProduct>> appProducts = new Dictionary<string, DataContainer<AppProduct>>();
        private readonly UnityTaskManager taskManager;
        private readonly GlobalEventDispatcher eventDispatcher;

        [Inject]
        public ServiceIAP(GlobalEventDispatcher eventDispatcher, UnityTaskManager taskManager)
        {
            this.taskManager = taskManager;
            this.eventDispatcher = eventDispatcher;
        }

		[PacketListener]
        private void OnReceivedPurchaseConfig(SM_PURCHASES_CONFIGURATION purchaseConfigPacket)
		{

            HashSet<string> availableProducts = new HashSet<string>();

            foreach (PurchaseConfigPacketData purchaseConfig in purchaseConfigPacket.purchaseConfiguration)
            {

                DataContainer<AppProduct> dataContainer;

                // A known id gets a fresh AppProduct in its existing container. The new object
                // carries no sale, so any sale has to be applied again by a later sales packet.
                if (appProducts.TryGetValue(purchaseConfig.productId, out dataContainer))
                {
                    dataContainer.Data = new AppProduct(purchaseConfig);

                }
                else
                {
                    dataContainer = new DataContainer<AppProduct>(new AppProduct(purchaseConfig));
                    appProducts[purchaseConfig.productId] = dataContainer;

                    // Only ids seen for the first time raise the new-product event.
                    eventDispatcher.BroadcastEvent(new Event.EventNewAppProduct()
                    {
                        AppProduct = dataContainer
                    });
                }

                availableProducts.Add(purchaseConfig.productId);
            }

            // Remove all store items that are no longer valid, this can happen if IAP filter is used
            foreach (string productId in appProducts.Keys.Except(availableProducts).ToList())
            {

                var dataContainer = appProducts[productId];
                dataContainer.Data = null;
                appProducts.Remove(productId);
            }


		}

        /// <summary>
        /// Received properties about available packages, we assume this packet can be run multiple times to update the packages.
        /// </summary>
		/// <param name="saleConfigPacket">Sale configuration packet.</param>
        [PacketListener]
        private void OnReceivedSaleConfig(SM_SALES_CONFIGURATION saleConfigPacket)
		{
            foreach (SalePacketData saleConfig in saleConfigPacket.sales)
            {
                switch (saleConfig.saleType)
                {

                    case SaleType.PRODUCT_ID:
                        UpdateSaleInfoForProduct(saleConfig.productId, saleConfig);
                        break;
                    case SaleType.ALL_CHIPS_PACKS:
                        // The product list is copied first. The sale is then offered to every
                        // stored product through the same checks as a single-id sale.
                        appProducts.Values.ToList().ForEach(x => UpdateSaleInfoForProduct(x.Data.ProductId, saleConfig));
                        break;
                    case SaleType.ALL_PREMIUM_PACKS:
                        Debug.LogWarning("Premium Packs sale currently not supported");
                        break;
                }
			}

        }

        private void UpdateSaleInfoForProduct(string productId, SalePacketData saleConfig)
        {
            DataContainer<AppProduct> product;
            // Unknown ids are ignored, and a product already on sale keeps its current sale. A
            // second sale only applies once the first one has ended.
            if (appProducts.TryGetValue(productId, out product) && !product.Data.IsOnSale)
            {
                product.Data.SetSaleInfo(saleConfig);
                product.BroadcastOnUpdatedEvent();
                if (saleConfig.showPopup)
                {
                    eventDispatcher.BroadcastEvent(new Event.EventSaleStarted() { AppProduct = product });
                }

                // Add timer to update sale icon
                taskManager.AddTask(product.BroadcastOnUpdatedEvent, saleConfig.timeToEndInSeconds.ConvertSecondsToMs(), false);
            }
           
        }

        #region IServiceIAP Implementation

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public DataContainer<AppProduct> GetAppProduct(string productId)
        {
            DataContainer<AppProduct> result;
            appProducts.TryGetValue(productId, out result);
            return result;
        }

        #endregion
    }
}
