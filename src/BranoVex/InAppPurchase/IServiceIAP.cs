/*
 * Bound to ServiceIAP; returns a DataContainer of AppProduct for a product id.
 */
using CmnTools.Suice;
using BranoVex.Data;
namespace BranoVex.InAppPurchase
{
	[ImplementedBy(typeof(ServiceIAP))]
	public interface IServiceIAP
	{
		DataContainer<AppProduct> GetAppProduct(string productId);
	}
}
