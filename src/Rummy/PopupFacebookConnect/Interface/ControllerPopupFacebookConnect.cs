/*
 * Adapts the common Facebook-connect popup to this game's view and shows the connection bonus from
 * the server config. The base ControllerCommonPopupFacebookConnect takes the GUI and login
 * services; this class supplies the label and buttons it uses, looked up from View by
 * ElementsViewCommonPopupFacebookConnect keys. Interface setup writes the current bonus into the
 * label and subscribes to later bonus updates, so the label follows the config.
 */
using CmnTools.Suice;
using BranoVex.Auth;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupFacebookConnect;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using Rummy.Config;
using Rummy.Interface;
using System;
using System.Globalization;

namespace Rummy.PopupFacebookConnect.Interface
{
    [Singleton]
    public class ControllerPopupFacebookConnect : ControllerCommonPopupFacebookConnect
    {
        private readonly IRummyServerConfig serverConfig;
        /// <summary>
        /// A fixed culture, so the bonus text does not depend on the device's regional settings.
        /// </summary>
        private readonly CultureInfo culture = new CultureInfo("en-US");

        [Inject]
        public ControllerPopupFacebookConnect(IGuiService guiService,
                                              IServiceLogin serviceLogin,
                                              IRummyServerConfig serverConfig)
            : base(guiService, serviceLogin)
        {
            this.serverConfig = serverConfig;
        }

        //ControllerCommonPopupFacebookConnect members
        protected override IElementLabel LabelFBBonus
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewCommonPopupFacebookConnect.ElementLabelFreeChips);
            }
        }

        protected override IElementButton ButtonCancel
        {
            get
            {
                return View.GetElement<IElementButton>(ElementsViewCommonPopupFacebookConnect.ElementButtonCancel);
            }
        }

        protected override IElementButton ButtonTint
        {
            get
            {
                return View.GetElement<IElementButton>(ElementsViewCommonPopupFacebookConnect.ElementButtonTint);
            }
        }

        protected override IElementButton ButtonFBConnect
        {
            get
            {
                return View.GetElement<IElementButton>(ElementsViewCommonPopupFacebookConnect.ElementButtonFacebookConnect);
            }
        }

        protected override void SetupInterface()
        {
            // Writes the current value before subscribing, so the label is filled even if the
            // bonus never changes afterwards.
            UpdateFacebookConnectBonus(serverConfig.FbConnectBonus.Data);
            serverConfig.FbConnectBonus.OnUpdatedEvent += UpdateFacebookConnectBonus;
        }

        private void UpdateFacebookConnectBonus(int bonus)
        {
            // LabelFBBonus is fetched from View on each call; e.g. a bonus of 5000 is shown as
            // 5000.
            LabelFBBonus.SetText(bonus.ToString(culture));
        }

        //GuiPopupController overriden members
        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupFacebookConnect;
        }
    }
}
