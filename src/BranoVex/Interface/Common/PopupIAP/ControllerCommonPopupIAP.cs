/*
 * A base in-app purchase popup that fills its chip list lazily. The event listener collects newly
 * announced chip products, even while the popup is closed. Enabling the popup then spawns entries
 * only for collected products the list does not already hold. Subclasses provide the list
 * controller and the entry factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.InAppPurchase;
using BranoVex.InAppPurchase.Event;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Purchase;
using Rummy.Interface;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupIAP {
    public abstract class ControllerCommonPopupIAP : GuiPopupController {

        /// <summary>
        /// Set when a chip product arrives and cleared once the list is rebuilt, so enabling the
        /// popup with no new products skips the rebuild.
        /// </summary>
        private bool hasNewChipProduct;

        protected readonly List<DataContainer<AppProduct>> listProductChip = new List<DataContainer<AppProduct>>();

        protected ControllerCommonListBuyChip listBuyChip;

        protected abstract IElementScroll ScrollBuyChip { get; }
        protected abstract ControllerCommonListBuyChip ListBuyChip { get; }

        public ControllerCommonPopupIAP( IGuiService guiService )
            : base( guiService ) {
        }

        protected abstract Enum EnumBack();
        protected abstract ControllerCommonDynamicIAP SpawnItemIAP( DataContainer<AppProduct> product );

        protected override void OnEnabled() {
            RefreshList();
        }

        [EventListener]
        protected void OnReceivedNewIAProduct( EventNewAppProduct evt ) {
            Debug.Log( "New product id: " + evt.AppProduct.Data.ProductId );
            // Products of any other type are logged but not collected.
            if( IsBuyChipIAP( evt.AppProduct.Data.Type ) ) {
                hasNewChipProduct = true;
                listProductChip.Add( evt.AppProduct );
            }
        }

        /// <summary>
        /// Products that arrive while the popup is already open stay unlisted until the popup is
        /// enabled again.
        /// </summary>
        private void RefreshList() {
            if( hasNewChipProduct ) {
                UpdateIAPScrollList( ListBuyChip, listProductChip );
                hasNewChipProduct = false;
            }
        }

        private void UpdateIAPScrollList( ControllerCommonListIAP listController, List<DataContainer<AppProduct>> listProducts ) {
            // Except keeps only containers that are not already shown. It also drops repeats
            // within the collected list, so a product announced twice spawns one entry.
            List<DataContainer<AppProduct>> itemsToAdd = listProducts.Except( listController.GetAppProducts() ).ToList();
            itemsToAdd.Sort( AppProduct.SortIAPByDisplayIndex );
            ControllerCommonDynamicIAP[] spawnedItem = new ControllerCommonDynamicIAP[itemsToAdd.Count()];
            for( int i = 0; i < itemsToAdd.Count(); i++ ) {
                spawnedItem[i] = SpawnItemIAP( itemsToAdd[i] );
            }
            listController.AddItems( spawnedItem );
            // The scroll jumps back to the start after the new entries are appended.
            listController.ResetScrollPosition();
        }

        private bool IsBuyChipIAP( ProductType productType ) {
            return productType == ProductType.CHIPS;
        }

        protected override void SetupInterface() {
        }

        protected override void RegisterClickHandler() {
            View.GetElement<IElementButton>( ElementsViewCommonPopupIAP.ElementButtonTint ).Register( OnClickCancel, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupIAP.ElementButtonCancel ).Register( OnClickCancel, false );
        }
    }
}
