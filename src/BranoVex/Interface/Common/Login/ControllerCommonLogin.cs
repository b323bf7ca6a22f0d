/*
 * Base for login screens: subclasses bind their buttons to LoginFacebook and LoginGuest, which
 * forward to the login service, and the back button opens the leave-game confirmation.
 */
using BranoVex.Auth;
using BranoVex.Interface.BackManager;
using BranoVex.Interface.Common.Util;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.Login {
  public abstract class ControllerCommonLogin : GuiViewController, IBackButtonHandler {
    private readonly IServiceLogin serviceLogin;

    public ControllerCommonLogin(IGuiService guiService, IServiceLogin serviceLogin) : base(guiService) {
      this.serviceLogin = serviceLogin;
    }

    /// <summary>
    /// The element argument is ignored; it only lets the method match a button click handler.
    /// </summary>
    protected void LoginFacebook(GuiElement element) {
      serviceLogin.LoginFacebook();
    }

    protected void LoginGuest(GuiElement element) {
      serviceLogin.LoginGuest();
    }

    public void OnBackButtonPressed() {
      GuiService.ShowLeaveGameConfirmationPopup();
    }
  }
}
