/*
 * A scroll list of in-app product entries that can report which product containers it already
 * shows.
 */
using System.Collections.Generic;
using BranoVex.Data;
using BranoVex.InAppPurchase;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupIAP {
    public class ControllerCommonListIAP : GuiScrollListController<ControllerCommonDynamicIAP> {

        public ControllerCommonListIAP( IElementScroll scrollManager )
            : base( scrollManager ) {
        }

        /// <summary>
        /// Returns a new array with one container per entry, in item order. The array is empty when
        /// the list has no items.
        /// </summary>
        public IEnumerable<DataContainer<AppProduct>> GetAppProducts() {
            DataContainer<AppProduct>[] products = new DataContainer<AppProduct>[Items.Count];
            for( int i = 0; i < products.Length;i++ ) {
                products[i] = Items[i].AppProduct;
            }
            return products;
        }
    }
}
