/*
 * Declares one revenue-report call; the ImplementedBy attribute names ServiceMAT.
 */
using CmnTools.Suice;
namespace BranoVex.Analytics
{
	[ImplementedBy(typeof(ServiceMAT))]
	public interface IServiceMAT
	{
		void ReportRevenue(string productId, double revenue, string currencyCode, string transactionId);
	}
}
