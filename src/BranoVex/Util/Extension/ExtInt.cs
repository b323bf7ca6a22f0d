/*
 * Scales order by 0.001 and returns it as text, so 250 gives "0.25".
 */
namespace BranoVex.Util.Extension
{
	public static class ExtInt
	{
		public static string ToRankName(this int order)
		{
			const float ORDER_FACTOR = 0.001f;
			return (order*ORDER_FACTOR).ToString();
		}
	}
}
