/*
 * Controls the invite-friend popup: SMS, Facebook and WhatsApp buttons, plus a ribbon and
 * description that show the invite reward. SetupInterface fills both labels from the server
 * config's current reward. It then subscribes, so a later config update rewrites the labels. The
 * Android message builders return empty strings. The iOS builders throw NotSupportedException if
 * they are ever called.
 */
using System;
using System.Globalization;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupInviteFriend;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.SocialPlatforms.Facebook;
using Rummy.Config;

namespace Rummy.PopupInviteFriend.Interface
{
    [Singleton]
    public class ControllerPopupInviteFriend : ControllerCommonPopupInviteFriend
    {

        /// <summary>
        /// Source of FbFriendInvitationPlayReward, both its current Data and its OnUpdatedEvent.
        /// </summary>
        private readonly IRummyServerConfig serverConfig; // constructor parameter
        /// <summary>
        /// A fixed culture makes the reward number's text the same whatever the device locale is.
        /// </summary>
        private readonly CultureInfo culture = new CultureInfo("en-US");

        [Inject]
        public ControllerPopupInviteFriend(IGuiService guiService, IServiceFacebook serviceFacebook, IRummyServerConfig serverConfig)
            : base(guiService, serviceFacebook)
        {
            this.serverConfig = serverConfig;
        }

        protected override IElementButton SMSInvite
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupInviteFriend.ElementButtonSMS); }
        }

        protected override IElementButton FacebookInvite
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupInviteFriend.ElementButtonFacebook); }
        }

        protected override IElementButton WhatsappInvite
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupInviteFriend.ElementButtonWhatsapp); }
        }

        protected override IElementLabel LabelDescription
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupInviteFriend.ElementLabelDescription); }
        }

        /// <summary>
        /// Private, not an override, so only UpdateFreeChipsLabels writes to the ribbon.
        /// </summary>
        private IElementLabel LabelRibbon
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupInviteFriend.ElementLabelFreeChips); }
        }

        protected override void SetupInterface()
        {
            // The current value is drawn before subscribing, so the labels are filled even if no
            // update event ever fires.
            UpdateFreeChipsLabels(serverConfig.FbFriendInvitationPlayReward.Data);

            serverConfig.FbFriendInvitationPlayReward.OnUpdatedEvent += UpdateFreeChipsLabels;
        }

        void UpdateFreeChipsLabels(int inviteBonus)
        {
            // One formatted string goes into both localization keys. For a reward of 500, the
            // ribbon and the description both get "500".
            var bonusString = inviteBonus.ToString(culture);

            LabelRibbon.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.FBInviteFriend_PopupInviteFriend_Ribbon, bonusString));
            LabelDescription.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.FBInviteFriend_PopupInviteFriend_Description, bonusString));
        }

        protected override string WAAndroid()
        {
            return string.Empty;
        }

        protected override string SMSAndroid()
        {
            return string.Empty;
        }

        /// <summary>
        /// Any call throws, so this controller gives no iOS WhatsApp text.
        /// </summary>
        protected override string WAiOS()
        {
            throw new NotSupportedException();
        }

        protected override string SMSiOS()
        {
            throw new NotSupportedException();
        }

        protected override Enum EnumTint()
        {
            return ElementsViewCommonPopupInviteFriend.ElementButtonTint;
        }

        protected override Enum EnumCancel()
        {
            return ElementsViewCommonPopupInviteFriend.ElementButtonCancel;
        }

    }
}
