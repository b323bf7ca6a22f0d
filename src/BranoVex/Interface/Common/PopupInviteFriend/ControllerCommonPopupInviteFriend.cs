/*
 * An invite popup offering SMS, WhatsApp and Facebook invites. Subclasses supply the buttons, the
 * tint and cancel element ids, and the invite text for each platform. Each share handler first
 * closes the popup through OnClickCancel, then hands off to the external app or the Facebook
 * service.
 */
using System;
using BranoVex.Interface.Common.PopupFacebookConnect;
using BranoVex.Interface.Common.PopupInviteFriend;
using BranoVex.Interface.Element;
using BranoVex.SocialPlatforms.Facebook;
using Rummy.Interface;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupInviteFriend {
    public abstract class ControllerCommonPopupInviteFriend : GuiPopupController {
        private readonly IServiceFacebook serviceFacebook;

        protected abstract IElementLabel LabelDescription { get; }
        protected abstract IElementButton SMSInvite { get; }
        protected abstract IElementButton FacebookInvite { get; }
        protected abstract IElementButton WhatsappInvite { get; }

        protected abstract string WAAndroid();
        protected abstract string WAiOS();
        protected abstract string SMSAndroid();
        protected abstract string SMSiOS();

        protected abstract Enum EnumTint();
        protected abstract Enum EnumCancel();

        public ControllerCommonPopupInviteFriend( IGuiService guiService, IServiceFacebook serviceFacebook )
            : base( guiService ) {
            this.serviceFacebook = serviceFacebook;
        }

        protected override void RegisterClickHandler() {
            SMSInvite.Register(OnClickSMS,false);
            WhatsappInvite.Register( OnClickWhatsapp, false );
            FacebookInvite.Register( OnClickFacebook, false );
            View.GetElement<IElementButton>( EnumTint() ).Register( OnClickCancel, false );
            View.GetElement<IElementButton>( EnumCancel() ).Register( OnClickCancel, false );
        }

        private void OnClickSMS( GuiElement el ) {
            OnClickCancel( el );
            // Android gets the Android text, and every other platform, including the editor, gets
            // the iOS text. The text is percent-encoded, so a space becomes %20 in the URL.
            Application.OpenURL( "sms:?body=" + Uri.EscapeDataString( Application.platform == RuntimePlatform.Android ? SMSAndroid() : SMSiOS() ) );
        }

        private void OnClickFacebook( GuiElement el ) {
            OnClickCancel( el );
            // Without a logged-in session, the Facebook connect popup opens instead of the invite
            // dialog.
            if( serviceFacebook.IsLoggedIn ) {
                serviceFacebook.ShowPlayerInviteDialog();
            } else {
                GuiService.OpenPopup<ControllerCommonPopupFacebookConnect>();
            }
        }

        private void OnClickWhatsapp( GuiElement el ) {
            OnClickCancel( el );
            // Uses the same platform choice and encoding as the SMS invite, sent through the
            // WhatsApp URL scheme.
            Application.OpenURL(  "whatsapp://send?text=" + Uri.EscapeDataString( Application.platform == RuntimePlatform.Android ? WAAndroid() : WAiOS() ) );
        }


        /// <summary>
        /// Names the scene view this popup controller is bound to.
        /// </summary>
        public override Enum GetViewName() {
            return SceneNames.ViewCommonPopupInviteFriend;
        }
    }
}
