/*
 * A scroll list controller that holds leaderboard row controllers, including the local player's
 * row. It adds no behaviour of its own.
 */
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupLeaderboard {
    public class ControllerCommonListLeaderboard : GuiScrollListController<ControllerCommonDynamicLeaderboard> {
        public ControllerCommonListLeaderboard( IElementScroll scrollManager )
            : base( scrollManager ) {
        }
    }
}
