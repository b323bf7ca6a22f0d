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
    /// Login screen controller. Only the guest login button is wired here. The rest of the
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
            // The button's click is routed to the base class guest login.
            View.GetElement<IElementButton>(ElementsViewCommonLogin.ButtonGuestLogin).Register(LoginGuest);
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonLogin;
        }
    }
}
