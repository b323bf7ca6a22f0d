/*
 * A pooled list entry for one in-app product. UpdateAppProduct binds a product container,
 * subscribes to its updates and renders the name, price, chip sprite, VIP icon and at most one
 * ribbon. Subclasses supply the concrete elements through the abstract properties and add extra
 * rendering in OnUpdateView. A click buys the bound product by its id, so UpdateAppProduct must
 * run before the button can be pressed.
 */
using System.Text;
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.InAppPurchase;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Element;
using BranoVex.Interface.PoolManager;
using BranoVex.Purchase;
using BranoVex.Util.Precondition;
using Rummy.Interface;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupIAP {

    public abstract class ControllerCommonDynamicIAP : GuiPooledDynamicController {
        
        private const string SALE_TEXT = "Sale";
        private const string BEST_DEAL_TEXT = "Best Deal";

        private IMobilePurchaseService mobilePurchase;

        protected IElementButton buttonIAP;
        protected IElementSprite iconIAP;
        protected IElementSprite iconVIP;
        protected IElementSprite ribbonSale;
        protected IElementLabel labelPackage;
        protected IElementLabel labelSale;
        protected IElementLabel labelPrice;
        protected IElementSprite spriteSaleRibbon;
        protected IElementSprite spriteBestDealRibbon;
        protected IElementSprite spriteComboBestDealAndSaleRibbon;

        public ControllerCommonDynamicIAP(IGuiService guiService, GuiView view, IMobilePurchaseService mobilePurchase)
            : base(guiService, view) {
            this.mobilePurchase = mobilePurchase;
        }

        /// <summary>
        /// This hook runs at the end of every UpdateView, after the shared labels, icons and
        /// ribbons are set.
        /// </summary>
        protected abstract void OnUpdateView();
        protected abstract IElementButton ButtonIAP { get; }
        protected abstract IElementSprite IconIAP { get; }
        protected abstract IElementSprite IconVIP { get; }
        protected abstract IElementSprite RibbonSale { get; }
        protected abstract IElementLabel LabelPackage { get; }
        protected abstract IElementLabel LabelSale { get; }
        protected abstract IElementLabel LabelPrice { get; }
        protected abstract IElementSprite SpriteSaleRibbon { get; }
        protected abstract IElementSprite SpriteBestDealRibbon { get; }
        protected abstract IElementSprite SpriteComboBestDealAndSaleRibbon { get; }

        public DataContainer<AppProduct> AppProduct { get; private set; }

        protected override void RegisterClickHandler() {
            ButtonIAP.Register( OnClickButton, false );
        }

        private void OnClickButton( GuiElement el ) {
            Debug.Log( "purchasing IAP: " + AppProduct.Data.ProductId );
            mobilePurchase.PurchaseProduct( AppProduct.Data.ProductId );
        }
        
        /// <summary>
        /// The entry renders at once and again whenever the container reports an update. Each call
        /// registers UpdateView as a listener on the given container.
        /// </summary>
        public void UpdateAppProduct( DataContainer<AppProduct> appProduct) {
            AppProduct = appProduct;
            appProduct.AddUpdateListener( UpdateView );
            UpdateView();
        }
        
        protected void UpdateView() {
            Preconditions.CheckArgument( AppProduct != null, "App product cannot be null" );
            IconVIP.SetActive( AppProduct.Data.IsVIP );
            IconIAP.SetSpriteName( AppProduct.Data.ChipsSpriteName );
            // This is called after the sprite name changes, so the sizing uses the new sprite.
            IconIAP.MakePixelPerfect();
            LabelPackage.SetText( AppProduct.Data.DisplayName );
            // For example, a price of 4.99 displays as "$ 4.99".
            LabelPrice.SetText( new StringBuilder( "$ " ).Append( AppProduct.Data.Price ) );
            // All three ribbons are hidden first, so a ribbon from a previously bound product does
            // not stay visible when the entry is rebound.
            SpriteComboBestDealAndSaleRibbon.SetActive( false );
            SpriteSaleRibbon.SetActive( false );
            SpriteBestDealRibbon.SetActive( false );

            // If both flags are set, the combined ribbon is shown. Otherwise sale wins over best
            // deal, and if neither flag is set all ribbons stay hidden.
            if( AppProduct.Data.IsOnSale && AppProduct.Data.IsBestDeal ) {
                SpriteComboBestDealAndSaleRibbon.gameObject.SetActive( true );
            } else if( AppProduct.Data.IsOnSale ) {
                SpriteSaleRibbon.gameObject.SetActive( true );
            } else if( AppProduct.Data.IsBestDeal ) {
                SpriteBestDealRibbon.gameObject.SetActive( true );
            }

            OnUpdateView();
        }
    }
}
