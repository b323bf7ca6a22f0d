/*
 * Declares the base type for pooled invite-friend rows and a scroll list controller typed to hold
 * them. Neither adds behaviour beyond passing arguments to its base constructor.
 */
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public abstract class ControllerCommonDynamicInviteFriend : GuiPooledDynamicController
    {
        public ControllerCommonDynamicInviteFriend(IGuiService guiService, GuiView view) : base(guiService, view)
        {
        }
    }

    public class ControllerCommonListInviteFriend : GuiScrollListController<ControllerCommonDynamicInviteFriend>
    {
        public ControllerCommonListInviteFriend(IElementScroll scrollManager) : base(scrollManager)
        {
        }
    }
}
