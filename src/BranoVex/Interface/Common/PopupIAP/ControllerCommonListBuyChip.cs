/*
 * A scroll list of chip product entries. It adds nothing to the in-app product list behaviour it
 * inherits.
 */
using BranoVex.Interface.Element;
using BranoVex.Interface.Common.PopupIAP;

namespace BranoVex.Interface.Common.PopupIAP {
    public class ControllerCommonListBuyChip : ControllerCommonListIAP {

        public ControllerCommonListBuyChip( IElementScroll scrollManager )
            : base( scrollManager ) {
        }
    }
}
