/*
 * A chip pack's display name and price are checked after the purchase configuration reaches
 * ServiceIAP through Deliver, as a server packet would. The engine is reset and the culture is
 * made invariant around each test, so the grouping and decimals in the expected names do not
 * depend on the machine. Three packs cover a plain count, a lakh count and a crore count. A sales
 * packet then multiplies the chips, but not the price, of the packs it targets.
 */
using System;
using System.Globalization;
using BranoVex.EventDispatcher;
using BranoVex.InAppPurchase;
using BranoVex.Purchase;
using BranoVex.Sales;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Rummy.Tests.Shop
{
    /// <summary>
    /// A chip pack's name, chips and price as AppProduct computes them from the server's purchase
    /// configuration, and a timed sale's multiplier, as ServiceIAP applies SM_SALES_CONFIGURATION.
    /// </summary>
    [Collection("Engine")]
    public class AppProductTests : IDisposable
    {
        /// <summary>
        /// The culture in force before the test is kept so that Dispose can put it back and the
        /// invariant culture does not leak into other tests.
        /// </summary>
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;
        private readonly ServiceIAP serviceIAP;
        private readonly Deliver deliver;

        public AppProductTests()
        {
            // The engine is reset on entry and again in Dispose, and the "Engine" collection keeps
            // xUnit from running these tests in parallel with others in that collection.
            Engine.Reset();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // ServiceIAP needs a task manager, and UnityTaskManager exists only as a component
            // added to a GameObject.
            serviceIAP = new ServiceIAP(new GlobalEventDispatcher(), new GameObject("Tasks").AddComponent<UnityTaskManager>());
            deliver = new Deliver(serviceIAP);
            deliver.Packet(new SM_PURCHASES_CONFIGURATION
            {
                purchaseConfiguration = new[]
                {
                    Pack("small", "Starter", 10000, 1f, 0.99f), Pack("lakhs", "Bag", 1000000, 1.5f, 2f), Pack("crores", "Vault", 20000000, 1f, 49.99f)
                }
            });
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
            Engine.Reset();
        }

        static PurchaseConfigPacketData Pack(string id, string name, int chips, float bonus, float price)
        {
            return new PurchaseConfigPacketData { productId = id, name = name, baseCnt = chips, defaultBonusMod = bonus, usdPrice = price, productType = ProductType.CHIPS, active = true };
        }

        static SalePacketData Sale(string id, SaleType type, float multiplier, long seconds)
        {
            return new SalePacketData { productId = id, saleType = type, bonusMod = multiplier, timeToEndInSeconds = seconds, showPopup = true };
        }

        AppProduct Product(string id)
        {
            // GetAppProduct returns a holder, and Data is the product as it stands after the
            // packets delivered so far.
            return serviceIAP.GetAppProduct(id).Data;
        }

        [Fact]
        public void NameShowsTheChipsTimesTheBonusInLakhsOrCroresAndThePriceIsScaledByTheBonus()
        {
            // 10,000 chips with bonus 1 stays below a lakh, so the plain count is shown with
            // invariant grouping and two decimals.
            Assert.Equal("Starter 10,000.00", Product("small").DisplayName);
            // 1,000,000 × 1.5 = 1,500,000 chips, which is 15 lakhs of 100,000 each.
            Assert.Equal("Bag 15.00 Lakhs", Product("lakhs").DisplayName);
            // 20,000,000 chips with bonus 1 is 2 crores of 10,000,000 each.
            Assert.Equal("Vault 2.00 Crores", Product("crores").DisplayName);
            Assert.Equal(0.99f, Product("small").Price);
            // The price is scaled by the default bonus: 2 × 1.5 = 3.
            Assert.Equal(3f, Product("lakhs").Price);
        }

        [Fact]
        public void SaleMultipliesTheChipsButNotThePriceWhileItLasts()
        {
            // The crores sale has 0 seconds left, so it has already ended when it arrives.
            deliver.Packet(new SM_SALES_CONFIGURATION { sales = new[] { Sale("lakhs", SaleType.PRODUCT_ID, 2f, 3600), Sale("crores", SaleType.PRODUCT_ID, 3f, 0) } });

            Assert.True(Product("lakhs").IsOnSale);
            Assert.Equal(2f, Product("lakhs").SaleBonusPrecentage);
            // 1,000,000 × 1.5 × 2 = 3,000,000 chips, shown as 30 lakhs, while the price below
            // stays at 3.
            Assert.Equal("Bag 30.00 Lakhs", Product("lakhs").DisplayName);
            Assert.Equal(3f, Product("lakhs").Price);
            // A sale whose time is up counts no more.
            Assert.False(Product("crores").IsOnSale);
            Assert.Equal(1f, Product("crores").SaleBonusPrecentage);
            Assert.Equal("Vault 2.00 Crores", Product("crores").DisplayName);
            Assert.False(Product("small").IsOnSale);
        }

        [Fact]
        public void AllPacksSaleReachesEveryPackAndARunningSaleIsNotReplaced()
        {
            deliver.Packet(new SM_SALES_CONFIGURATION { sales = new[] { Sale("small", SaleType.PRODUCT_ID, 2f, 3600) } });
            // This sale has an empty product id and targets every chip pack by its type instead.
            deliver.Packet(new SM_SALES_CONFIGURATION { sales = new[] { Sale("", SaleType.ALL_CHIPS_PACKS, 1.5f, 3600) } });

            // Small keeps its own running ×2 sale (10,000 × 2 = 20,000) rather than taking the
            // later ×1.5.
            Assert.Equal("Starter 20,000.00", Product("small").DisplayName);
            // 1,000,000 × 1.5 × 1.5 = 2,250,000 chips, shown as 22.50 lakhs.
            Assert.Equal("Bag 22.50 Lakhs", Product("lakhs").DisplayName);
            Assert.Equal(1.5f, Product("crores").SaleBonusPrecentage);
        }
    }
}
