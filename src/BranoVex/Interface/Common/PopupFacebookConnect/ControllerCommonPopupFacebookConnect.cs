/*
 * Abstract popup offering a Facebook login, closed by its cancel or tint buttons.
 * OnClickCancelEvent is a one-shot callback: it fires on cancel and is then cleared. The connect
 * button clears the callback first, closes the popup through the same cancel path and then calls
 * LoginFacebook, so choosing connect never raises the cancel callback.
 */
using System;
using BranoVex.Auth;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupFacebookConnect
{
	public abstract class ControllerCommonPopupFacebookConnect : GuiPopupController
	{
		private readonly IServiceLogin serviceLogin;

        public event Action OnClickCancelEvent;

		public ControllerCommonPopupFacebookConnect(IGuiService guiService, IServiceLogin serviceLogin)
			: base(guiService)
		{
			this.serviceLogin = serviceLogin;
		}

		protected abstract IElementButton ButtonFBConnect { get; }
		protected abstract IElementButton ButtonCancel { get; }
		protected abstract IElementButton ButtonTint { get; }
		protected abstract IElementLabel LabelFBBonus { get; }

		protected override void RegisterClickHandler()
		{
			ButtonCancel.Register(OnClickCancel, false);
			ButtonTint.Register(OnClickCancel, false);
			ButtonFBConnect.Register(OnClickFBConnect, false);
		}

        protected override void OnClickCancel(GuiElement element)
        {
            base.OnClickCancel(element);
            if (OnClickCancelEvent != null)
            {
                OnClickCancelEvent();
                // Cleared after firing, so each subscription is notified at most once.
                OnClickCancelEvent = null;
            }
        }

		private void OnClickFBConnect(GuiElement el)
		{
            // Dropping the callback before OnClickCancel keeps the cancel event from firing when
            // the user chose to connect.
            if (OnClickCancelEvent != null)
            {
                OnClickCancelEvent = null;
            }

			OnClickCancel(el);
			serviceLogin.LoginFacebook();
		}
	}
}
