/*
 * Opens the sale popup each time EventSaleStarted is broadcast. The [EventListener] method asks
 * the GUI service to open a popup of this type and passes the product to it through the open
 * callback. ShowSale then stores the product and fills the labels and the timer. The buy button's
 * handler reads that stored product when it is clicked. Subclasses supply the view element keys
 * through the abstract Enum methods.
 */
using System;
using System.Text;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.InAppPurchase;
using BranoVex.InAppPurchase.Event;
using BranoVex.Interface.Element;
using BranoVex.Purchase;
using BranoVex.Util.Extension;

namespace BranoVex.Interface.Common.PopupSale
{
    /// <summary>
    /// Sale popup; opens for a sale the server asks to show, shows its pack's price, chips and time
    /// left, and buys the pack. The tint and the cancel button both close it.
    /// </summary>
    public abstract class ControllerCommonPopupSale : GuiPopupController
    {
        private readonly IMobilePurchaseService mobilePurchase;
        /// <summary>
        /// Set by ShowSale and read by the buy handler at click time, so a purchase always uses the
        /// product shown last.
        /// </summary>
        private DataContainer<AppProduct> appProduct;

        /// <summary>
        /// Each method returns the key of one view element; RegisterClickHandler and ShowSale look
        /// up buttons, labels and the timer by these keys.
        /// </summary>
        protected abstract Enum EnumTint();
        protected abstract Enum EnumCancel();
        protected abstract Enum EnumBuyNow();
        protected abstract Enum EnumPrice();
        protected abstract Enum EnumSaleMultiplier();
        protected abstract Enum EnumExpiresTimer();
        protected abstract Enum EnumRegularCurrency();
        protected abstract Enum EnumSaleCurrency();

        protected ControllerCommonPopupSale(IGuiService guiService, IMobilePurchaseService mobilePurchase) : base(guiService)
        {
            this.mobilePurchase = mobilePurchase;
        }

        protected override void RegisterClickHandler()
        {
            View.GetElement<IElementButton>(EnumTint()).Register(OnClickCancel, false);
            View.GetElement<IElementButton>(EnumCancel()).Register(OnClickCancel, false);
            // The lambda reads the field when clicked, not when registered, so it needs no
            // re-registration when a new sale is shown.
            View.GetElement<IElementButton>(EnumBuyNow()).Register(el => mobilePurchase.PurchaseProduct(appProduct.Data.ProductId), false);
        }

        [EventListener]
        protected void OnSaleStarted(EventSaleStarted saleEvent)
        {
            // The product reaches the opened popup through the callback argument rather than
            // through a field of the listening instance.
            GuiService.OpenPopup<ControllerCommonPopupSale>(popup => popup.ShowSale(saleEvent.AppProduct));
        }

        private void ShowSale(DataContainer<AppProduct> product)
        {
            appProduct = product;
            // Worked example: with ItemTypeCount 1000, BaseBonusPrecentage 2 and
            // SaleBonusPrecentage 3, the regular label shows 2000 and the sale label shows 6000,
            // before ToNumericFormat.
            var regularChips = product.Data.ItemTypeCount * product.Data.BaseBonusPrecentage;
            View.GetElement<IElementLabel>(EnumPrice()).SetText(new StringBuilder("$ ").Append(product.Data.Price));
            View.GetElement<IElementLabel>(EnumSaleMultiplier()).SetText("x" + product.Data.SaleBonusPrecentage);
            View.GetElement<IElementLabel>(EnumRegularCurrency()).SetText(regularChips.ToString().ToNumericFormat());
            View.GetElement<IElementLabel>(EnumSaleCurrency()).SetText((regularChips * product.Data.SaleBonusPrecentage).ToString().ToNumericFormat());
            // Counts down to EndSaleTime, showing hours, minutes and seconds with ':' between
            // them.
            View.GetElement<IElementLabelTimer>(EnumExpiresTimer()).StartTimer(product.Data.EndSaleTime,
                EnumTimeSpan.SECONDS | EnumTimeSpan.MINUTES | EnumTimeSpan.HOURS, ":", ":", string.Empty);
        }
    }
}
