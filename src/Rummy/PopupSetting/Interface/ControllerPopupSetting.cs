/*
 * Binds the settings popup to the common settings view. The login service, setting service and
 * support-email helper are passed straight to the base class, and each overridden property gives
 * it a typed element: the help, back, logout, tint, support and Facebook-login buttons, and the
 * chat, sound and vibrate switches. The elements are looked up in View on every read, not cached.
 */
namespace Rummy.PopupSetting.Interface
{
    using System;
    using CmnTools.Suice;
    using Rummy.Interface;
    using BranoVex.Auth;
    using BranoVex.Interface;
    using BranoVex.Interface.Common.PopupSetting;
    using BranoVex.Interface.Element;
    using BranoVex.Interface.Views;
    using BranoVex.Setting;

    [Singleton]
    public class ControllerPopupSetting : ControllerCommonPopupSetting
    {
        [Inject]
        public ControllerPopupSetting(IGuiService guiService, IServiceLogin serviceLogin, IServiceSetting serviceSetting,
                                      HelperSupportEmail helperEmail)
                : base(guiService, serviceLogin, serviceSetting, helperEmail)
        {
        }

        protected override IElementButton Help
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupSetting.ElementButtonHelp); }
        }

        protected override IElementSwitch Chat
        {
            get { return View.GetElement<IElementSwitch>(ElementsViewCommonPopupSetting.ElementSwitchChat); }
        }

        /// <summary>
        /// The base's Cancel maps to the view's back button.
        /// </summary>
        protected override IElementButton Cancel
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupSetting.ElementButtonBack); }
        }

        protected override IElementSwitch Sound
        {
            get { return View.GetElement<IElementSwitch>(ElementsViewCommonPopupSetting.ElementSwitchSound); }
        }

        protected override IElementButton Logout
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupSetting.ElementButtonLogout); }
        }

        protected override IElementSwitch Vibrate
        {
            get { return View.GetElement<IElementSwitch>(ElementsViewCommonPopupSetting.ElementSwitchVibrate); }
        }

        protected override IElementButton ButtonTint
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupSetting.ElementButtonTint); }
        }

        protected override IElementButton Support
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupSetting.ElementButtonSupport); }
        }

        /// <summary>
        /// Maps to the view's Facebook-login button id.
        /// </summary>
        protected override IElementButton LoginFacebook
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupSetting.ElementButtonFacebookLogin); }
        }

        /// <summary>
        /// Names the view this controller binds to.
        /// </summary>
        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupSetting;
        }
    }
}
