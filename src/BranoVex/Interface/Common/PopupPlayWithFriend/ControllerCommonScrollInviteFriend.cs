/*
 * Wires the invite-friend button. Players signed in by device are sent to the Facebook connect
 * popup, and everyone else gets the Facebook invite dialog.
 */
using BranoVex.Interface.Element;
using BranoVex.Interface.Common.PopupFacebookConnect;
using BranoVex.SocialPlatforms.Facebook;
using BranoVex.Auth;

namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public class ControllerCommonScrollInviteFriend
    {
        private readonly IGuiService guiService;
        private readonly IServiceLogin serviceLogin;
        private readonly IServiceFacebook serviceFacebook;
        private readonly IElementButton buttonInviteFriend;

        public ControllerCommonScrollInviteFriend(IGuiService guiService,
                                                  IServiceFacebook serviceFacebook,
                                                  IServiceLogin serviceLogin,
                                                  IElementButton buttonInviteFriend)
        {
            this.guiService = guiService;
            this.serviceLogin = serviceLogin;
            this.serviceFacebook = serviceFacebook;
            this.buttonInviteFriend = buttonInviteFriend;
        }
        public void Initialize()
        {
            // Must be called once, or the button has no click handler.
            buttonInviteFriend.Register(OnClickInviteFriend);
        }
        private void OnClickInviteFriend(GuiElement el)
        {
            // Only Device auth is redirected to the connect popup. Any other auth type goes
            // straight to ShowPlayerInviteDialog.
            if (serviceLogin.AuthType == AuthenticationType.Device)
            {
                guiService.OpenPopup<ControllerCommonPopupFacebookConnect>(null, true);
            }
            else
            {
                serviceFacebook.ShowPlayerInviteDialog(null);
            }
        }
    }
}
