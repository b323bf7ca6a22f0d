/*
 * An abstract settings popup. Each show syncs the Facebook login and logout buttons with the
 * current auth type and loads the chat, sound and vibrate switches from the settings service.
 * Changes to those switches are written back as they happen. The help, support, login and logout
 * buttons each close the popup before doing their action.
 */
using BranoVex.Interface.Element;
using BranoVex.Auth;
using BranoVex.Interface.Common.PopupHowToPlay;
using BranoVex.Setting;

namespace BranoVex.Interface.Common.PopupSetting
{
    public abstract class ControllerCommonPopupSetting : GuiPopupController
    {
        private readonly IServiceLogin serviceLogin;
        private readonly IServiceSetting serviceSetting;
        private readonly HelperSupportEmail helperEmail;

        protected abstract IElementButton Cancel { get; }
        protected abstract IElementButton Support { get; }
        protected abstract IElementButton Help { get; }
        protected abstract IElementButton LoginFacebook { get; }
        protected abstract IElementButton Logout { get; }
        protected abstract IElementSwitch Sound { get; }
        protected abstract IElementSwitch Chat { get; }
        protected abstract IElementSwitch Vibrate { get; }
        protected abstract IElementButton ButtonTint { get; }

        public ControllerCommonPopupSetting(IGuiService guiService, IServiceLogin serviceLogin, IServiceSetting serviceSetting, HelperSupportEmail helperEmail) : base(guiService)
        {
            this.helperEmail = helperEmail;
            this.serviceLogin = serviceLogin;
            this.serviceSetting = serviceSetting;
        }
        protected override void OnEnabled()
        {
            // Logout appears only for Facebook auth and the login button only for Device auth. Any
            // other auth type hides both.
            Logout.SetActive(serviceLogin.AuthType == AuthenticationType.Facebook);
            LoginFacebook.SetActive(serviceLogin.AuthType == AuthenticationType.Device);
            // Switch positions are read from the service on each enable, so they reflect changes
            // made elsewhere while the popup was hidden.
            Chat.SetSwitch(serviceSetting.IsChatOn);
            Sound.SetSwitch(serviceSetting.IsSoundOn);
            Vibrate.SetSwitch(serviceSetting.IsVibrateOn);
        }
        protected override void SetupInterface()
        {
            // Subscribed once in SetupInterface. Every switch change is written to the service
            // immediately, with no confirm step.
            Chat.OnUpdatedEvent += isOn =>
            {
                serviceSetting.IsChatOn = isOn;
            };
            Sound.OnUpdatedEvent += isOn =>
            {
                serviceSetting.IsSoundOn = isOn;
            };
            Vibrate.OnUpdatedEvent += isOn =>
            {
                serviceSetting.IsVibrateOn = isOn;
            };
        }
        protected override void RegisterClickHandler()
        {
            Help.Register(OnClickHelp);
            Cancel.Register(OnClickCancel);
            Logout.Register(OnClickLogout);
            Support.Register(OnClickSupport);
            LoginFacebook.Register(OnClickLoginFacebook);
            ButtonTint.Register(OnClickCancel);
        }
        /// <summary>
        /// Settings closes before the how-to-play popup opens.
        /// </summary>
        private void OnClickHelp(GuiElement el)
        {
            OnClickCancel(el);
            GuiService.OpenPopup<ControllerCommonPopupHowToPlay>(null, false, true);
        }
        private void OnClickLoginFacebook(GuiElement el)
        {
            OnClickCancel(el);
            serviceLogin.LoginFacebook();
        }
        private void OnClickLogout(GuiElement el)
        {
            OnClickCancel(el);
            serviceLogin.Logout();
        }
        private void OnClickSupport(GuiElement el)
        {
            OnClickCancel(el);
            helperEmail.EmailSupport();
        }
    }
}
