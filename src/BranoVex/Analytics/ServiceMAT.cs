/*
 * Wraps MATBinding. Initialize sets it up with the advertiser id and conversion key from the
 * config's MapConfig and then measures a session. ReportRevenue forwards a product id, its
 * revenue, the currency and the transaction id as one measured action.
 */
using CmnTools.Suice;
using BranoVex.Config;

namespace BranoVex.Analytics
{
    [Singleton]
    public class ServiceMAT : InitializeDependency, IServiceMAT
    {
        private readonly BranoVexConfig callezaConfig;

        [Inject]
        public ServiceMAT(BranoVexConfig callezaConfig)
        {
            this.callezaConfig = callezaConfig;
        }

        public void ReportRevenue(string productId, double revenue, string currencyCode, string transactionId)
        {
            MATBinding.MeasureActionWithRevenue(productId, revenue, currencyCode, transactionId);
        }

        public void Initialize()
        {
            MATBinding.Init(callezaConfig.MapConfig.AdvertiserId, callezaConfig.MapConfig.ConversionKey);
            MATBinding.MeasureSession();
        }
    }
}
