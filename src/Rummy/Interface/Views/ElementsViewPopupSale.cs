/*
 * Lists fourteen sale-popup element keys alphabetically, implicitly valued from Background at 0 to
 * SpriteChipIcon at 13.
 */
namespace Rummy.Interface.Views {
	public enum ElementsViewPopupSale {
		Background,
		BackgroundTintButton,
		ButtonBuyNow,
		CancelButton,
		LabelBuyNow,
		LabelCurrencyType,
		LabelExpires,
		LabelExpiresTimer,
		LabelGet,
		LabelPrice,
		LabelRegularCurrency,
		LabelSaleCurrency,
		LabelSaleMultiplier,
		SpriteChipIcon,
	}
}
