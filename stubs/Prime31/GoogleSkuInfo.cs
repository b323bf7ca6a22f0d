// Stand-in for Prime31's GoogleSkuInfo: a product as a Google billing inventory query reports it.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId { get; set; }
		public string title { get; set; }
	}
}
