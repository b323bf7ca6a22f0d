/*
 * One purchasable product row in the in-app purchase list, binding the shared product-row logic to
 * this game's element ids. Each element getter looks its element up in the view on first use and
 * caches it in a field, so later reads skip the lookup. OnUpdateView switches the banner and
 * background sprites between normal and sale art depending on whether the bound product is on
 * sale.
 */
using BranoVex;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Purchase;
using Rummy.Interface.Views;

namespace Rummy.PopupIAP.Interface
{
    public class ControllerDynamicIAP : ControllerCommonDynamicIAP
    {
        /// <summary>
        /// Sprite names for the background and banner elements, with the sale pair used whenever
        /// the product is on sale.
        /// </summary>
        private const string SPRITE_BACKGROUND_NORMAL = "bars_iap_normal";
        private const string SPRITE_BACKGROUND_SALE = "bars_iap_special";
        private const string SPRITE_BANNER_NORMAL = "ribbon_iap_normal";
        private const string SPRITE_BANNER_SALE = "ribbon_iap_special";
        private IElementSprite spriteBackground;
        private IElementSprite spriteBanner;

        public ControllerDynamicIAP(IGuiService guiService, GuiView view, IMobilePurchaseService mobilePurchase) : base(guiService, view, mobilePurchase)
        {
        }

        // -------------------------------------------------
        // INTERFACE ELEMENT ACCESS INTERFACE
        // -------------------------------------------------

        protected override IElementButton ButtonIAP
        {
            // The ?? assignment returns the cached element, or stores the lookup result while the
            // field is still null. A lookup that returns null is simply tried again on the next
            // read.
            get { return buttonIAP ?? (buttonIAP = View.GetElement<IElementButton>(ElementsDynamicIAP.ElementButtonIAP)); }
        }

        protected override IElementSprite IconIAP
        {
            get { return iconIAP ?? (iconIAP = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementSpriteCurrency)); }
        }

        protected override IElementSprite IconVIP
        {
            get { return iconVIP ?? (iconVIP = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementSpriteVIP)); }
        }

        protected override IElementSprite RibbonSale
        {
            // RibbonSale and SpriteSaleRibbon use the same element id, so both return the same
            // element.
            get { return ribbonSale ?? (ribbonSale = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementSaleRibbon)); }
        }

        protected override IElementLabel LabelSale
        {
            get { return labelSale ?? (labelSale = View.GetElement<IElementLabel>(ElementsDynamicIAP.ElementLabelSale)); }
        }

        protected override IElementLabel LabelPackage
        {
            get { return labelPackage ?? (labelPackage = View.GetElement<IElementLabel>(ElementsDynamicIAP.ElementLabelPackage)); }
        }

        protected override IElementLabel LabelPrice
        {
            get { return labelPrice ?? (labelPrice = View.GetElement<IElementLabel>(ElementsDynamicIAP.ElementLabelPrice)); }
        }

        protected override IElementSprite SpriteSaleRibbon
        {
            get { return spriteSaleRibbon ?? (spriteSaleRibbon = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementSaleRibbon)); }
        }

        protected override IElementSprite SpriteBestDealRibbon
        {
            // The best-deal ribbon uses the best-seller element id.
            get { return spriteBestDealRibbon ?? (spriteBestDealRibbon = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementBestSellerRibbon)); }
        }

        protected override IElementSprite SpriteComboBestDealAndSaleRibbon
        {
            get { return spriteComboBestDealAndSaleRibbon ?? (spriteComboBestDealAndSaleRibbon = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementComboBestSellerAndSaleRibbon)); }
        }

        private IElementSprite SpriteBackground
        {
            get { return spriteBackground ?? (spriteBackground = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementSpriteBackground)); }
        }

        private IElementSprite SpriteBanner
        {
            get { return spriteBanner ?? (spriteBanner = View.GetElement<IElementSprite>(ElementsDynamicIAP.ElementSpriteBanner)); }
        }

        protected override void OnUpdateView()
        {
            // Banner and background are switched on the same condition, so after this call both
            // show sale art or both show normal art.
            SpriteBanner.SetSpriteName(AppProduct.Data.IsOnSale ? SPRITE_BANNER_SALE : SPRITE_BANNER_NORMAL);
            SpriteBackground.SetSpriteName(AppProduct.Data.IsOnSale ? SPRITE_BACKGROUND_SALE : SPRITE_BACKGROUND_NORMAL);
        }
    }
}
