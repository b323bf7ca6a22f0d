// Stand-in for Prime31's GooglePurchase: one owned in-app item as Google billing reports it.
namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState
		{
			Purchased,
			Canceled,
			Refunded
		}

		public string orderId { get; set; }
		public string productId { get; set; }
		public GooglePurchaseState purchaseState { get; set; }
		public string originalJson { get; set; }
		public string signature { get; set; }

		public override string ToString()
		{
			return string.Format("<GooglePurchase> orderId: {0}, productId: {1}, purchaseState: {2}", orderId, productId, purchaseState);
		}
	}
}
