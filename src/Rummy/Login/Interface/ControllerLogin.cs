using System;
using BranoVex.Interface.Common.Login;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Auth;
using Rummy.Interface;

namespace Rummy.Login.Interface
{
    /// <summary>
    /// Login screen controller. The guest and Facebook login buttons are wired here. The rest of the
    /// behaviour comes from the common base controller.
    /// </summary>
    [Singleton]
    public class ControllerLogin : ControllerCommonLogin
    {
        [Inject]
        public ControllerLogin(IGuiService guiService, IServiceLogin serviceLogin)
            : base(guiService, serviceLogin)
        {
        }

        protected override void RegisterClickHandler()
        {
            // The buttons' clicks are routed to the base class guest and Facebook logins.
            View.GetElement<IElementButton>(ElementsViewCommonLogin.ButtonGuestLogin).Register(LoginGuest);
            View.GetElement<IElementButton>(ElementsViewCommonLogin.ButtonFacebookLogin).Register(LoginFacebook);
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonLogin;
        }
    }
}
