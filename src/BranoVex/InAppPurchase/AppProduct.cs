/*
 * Wraps one store product's server configuration, plus an optional sale, and derives display
 * values from both. Sale state lives in this object. SetSaleInfo stores the sale and fixes its end
 * time from the current clock. Every sale-aware getter checks IsOnSale, which turns false by
 * itself once that time passes.
 */
using System;
using UnityEngine;
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.Purchase;
using BranoVex.Sales;
using BranoVex.Util;

namespace BranoVex.InAppPurchase
{
    public class AppProduct
    {

        private readonly PurchaseConfigPacketData productInfo;
        private SalePacketData saleInfo;
        private DateTime endSaleTime;

        public AppProduct(PurchaseConfigPacketData productInfo)
        {
            this.productInfo = productInfo;
        }

        #region Product Data
        public string ChipsSpriteName
        {
            get
            {
                return "chip_stack_1";
            }
        }

        public string ProductId
        {
            get
            {
                return this.productInfo.productId;
            }
        }

        public string Name
        {
            get
            {
                return this.productInfo.name;
            }
        }

        public int ItemTypeCount
        {
            get
            {
                return this.productInfo.baseCnt;
            }
        }

        public ProductType Type
        {
            get
            {
                return this.productInfo.productType;
            }
        }

        public float BaseBonusPrecentage
        {
            get
            {
                return this.productInfo.defaultBonusMod;
            }
        }

        public bool IsVIP
        {
            get
            {
                return this.productInfo.vipBadge;
            }
        }

        public bool IsBestDeal
        {
            get
            {
                return this.productInfo.bestSeller;
            }
        }

        /// <summary>
        /// True only while a sale is set and its end time is still in the future, so no timer is
        /// needed to end the sale here.
        /// </summary>
        public bool IsOnSale
        {
            get
            {
                return this.saleInfo != null && this.endSaleTime > DateTime.Now;
            }
        }
        #endregion

        #region Calculations
        public float Price
        {
            get
            {
                return this.productInfo.usdPrice * this.productInfo.defaultBonusMod;
            }
        }

        /// <summary>
        /// The count is base count times bonus mod, times the sale mod while on sale, then scaled
        /// into crores or lakhs. Example: base 50000, bonus 2 and sale 1.5 give 150000. That is at
        /// least 100000, so it becomes 1.5 and, in the culture's number format, reads like "Gold
        /// 1.50 Lakhs".
        /// </summary>
        public string DisplayName
        {
            get
            {
                var itemTypeCount = (this.productInfo.baseCnt * this.productInfo.defaultBonusMod);
                // Apply sale for display
                if (IsOnSale)
                {
                    itemTypeCount *= SaleBonusPrecentage;
                }

                var itemLabel = string.Empty;

                // Indian format output (Crores for 10M)
                if (itemTypeCount >= 10000000) {
                    itemLabel = " Crores";
                    itemTypeCount /= 10000000;
                } else if (itemTypeCount >= 100000) {
                    itemLabel = " Lakhs";
                    itemTypeCount /= 100000;
                }

                return this.productInfo.name + " " + String.Format("{0:n}", itemTypeCount) + itemLabel;
            }
        }

        /// <summary>
        /// Outside a sale this returns the current time, so a countdown to it reads zero.
        /// </summary>
        public DateTime EndSaleTime
        {
            get
            {
                return IsOnSale ? this.endSaleTime : DateTime.Now;
            }
        }

        /// <summary>
        /// Gives a neutral factor of 1 outside a sale, so callers can multiply by it
        /// unconditionally.
        /// </summary>
        public float SaleBonusPrecentage
        {
            get
            {
                return IsOnSale ? this.saleInfo.bonusMod : 1;
            }
        }
        #endregion

        #region Methods
        internal void SetSaleInfo(SalePacketData saleInfo)
        {
            this.saleInfo = saleInfo;
            // The end time is fixed now from the packet's relative seconds, so calling this later
            // moves the end later.
            this.endSaleTime = DateTime.Now.AddSeconds(saleInfo.timeToEndInSeconds);
        }
        #endregion
        #region Sorting methods

        /// <summary>
        /// Comparison for sorting containers by the server's display index, ascending; each
        /// container's Data must be set.
        /// </summary>
        public static int SortIAPByDisplayIndex(DataContainer<AppProduct> productA, DataContainer<AppProduct> productB)
        {
            return productA.Data.productInfo.displayIndex.CompareTo(productB.Data.productInfo.displayIndex);
        }

        #endregion

    }
}
