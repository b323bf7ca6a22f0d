using BranoVex.Interface.Views;
using BranoVex.Localization;

namespace BranoVex.Data
{
	public static class GameDataKeyHelper
	{
		/// <summary>
		/// The key with its format arguments, e.g. a text "{0} chips" with 500 shows "500 chips".
		/// </summary>
		public static LocalizationText ToLocalizationText(this GameDataKey key, params object[] args)
		{
			return new LocalizationText(key, args);
		}
	}
}
