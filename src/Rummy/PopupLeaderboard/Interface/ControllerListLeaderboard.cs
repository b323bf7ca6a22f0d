/*
 * Leaderboard list controller that adds nothing to the shared list; it only passes the scroll
 * element to its base.
 */
using BranoVex.Interface.Common.PopupLeaderboard;
using BranoVex.Interface.Element;

namespace Rummy.PopupLeaderboard.Interface
{
    public class ControllerListLeaderboard : ControllerCommonListLeaderboard
    {
        public ControllerListLeaderboard(IElementScroll scrollManager)
            : base(scrollManager)
        {
        }
    }
}
