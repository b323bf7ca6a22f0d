/*
 * Routes the base sale popup to the Rummy-specific ElementsViewPopupSale ids rather than a common
 * view enum. The ids cover the tint, cancel and buy-now buttons and the price, multiplier,
 * expiry-timer and regular and sale currency labels. The base receives the purchase object taken
 * from the injected ItemIAP.
 */
namespace Rummy.PopupSale.Interface
{
    using System;
    using CmnTools.Suice;
    using Rummy.Interface;
    using BranoVex.Interface;
    using BranoVex.Interface.Common.PopupSale;
    using Rummy.Interface.Views;
    using Rummy.PopupIAP.Interface;

    /// <summary>
    /// Sale popup giving the common base its view's element ids.
    /// </summary>
    [Singleton]
    public class ControllerPopupSale : ControllerCommonPopupSale
    {
        /// <summary>
        /// Only ItemIAP.MobilePurchase reaches the base class, not the ItemIAP itself.
        /// </summary>
        [Inject]
        public ControllerPopupSale(IGuiService guiService, ItemIAP itemIAP) : base(guiService, itemIAP.MobilePurchase)
        {
        }

        protected override Enum EnumTint()
        {
            return ElementsViewPopupSale.BackgroundTintButton;
        }

        protected override Enum EnumCancel()
        {
            return ElementsViewPopupSale.CancelButton;
        }

        protected override Enum EnumBuyNow()
        {
            return ElementsViewPopupSale.ButtonBuyNow;
        }

        protected override Enum EnumPrice()
        {
            return ElementsViewPopupSale.LabelPrice;
        }

        protected override Enum EnumSaleMultiplier()
        {
            return ElementsViewPopupSale.LabelSaleMultiplier;
        }

        protected override Enum EnumExpiresTimer()
        {
            return ElementsViewPopupSale.LabelExpiresTimer;
        }

        protected override Enum EnumRegularCurrency()
        {
            return ElementsViewPopupSale.LabelRegularCurrency;
        }

        protected override Enum EnumSaleCurrency()
        {
            return ElementsViewPopupSale.LabelSaleCurrency;
        }

        /// <summary>
        /// Names the view this controller binds to.
        /// </summary>
        public override Enum GetViewName()
        {
            return SceneNames.ViewPopupSale;
        }
    }
}
