/*
 * A scroll list of coin product entries. It adds nothing to the in-app product list behaviour it
 * inherits.
 */
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupIAP {
    public class ControllerCommonListBuyCoin : ControllerCommonListIAP {

        public ControllerCommonListBuyCoin( IElementScroll scrollManager )
            : base( scrollManager ) {
        }
    }
}
