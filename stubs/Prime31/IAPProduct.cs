// Stand-in for Prime31's IAPProduct: a product as the IAP combo's product request reports it.
namespace Prime31
{
	public class IAPProduct
	{
		public string productId { get; set; }
		public string title { get; set; }
	}
}
