/*
 * Row controller for the invite-friend list that adds nothing to the shared base; it only forwards
 * the GUI service and its view.
 */
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupPlayWithFriend;

namespace Rummy.PopupPlayWithFriend.Interface
{
    public class ControllerDynamicInviteFriend : ControllerCommonDynamicInviteFriend
    {
        public ControllerDynamicInviteFriend(IGuiService guiService, GuiView view)
            : base(guiService, view) 
        {
        }
    }
}
