/*
 * Abstract yes/no popup that registers itself with the GUI service on Initialize. Each
 * SetInformation call fills the four labels from the data and registers handlers on the confirm,
 * deny and background elements. Confirm runs its action and closes the popup. Deny and a
 * background tap both run the optional decline action and close it. OnDisabled clears all three
 * handlers so the closures from one call do not stay registered into the next.
 */
using System;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.PopupConfirmation
{
    public abstract class ControllerCommonPopupConfirmation : GuiPopupController
    {
        protected ControllerCommonPopupConfirmation(IGuiService guiService) : base(guiService)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // Registration follows base.Initialize so the popup is fully initialized before the
            // service can use it.
            GuiService.RegisterConfirmationPopup(this);
        }

        public void SetInformation(PopupCommonConfirmationData popupData, Action onConfirmAction,
            Action onDeclineAction = null)
        {
            PopulateTextData(popupData);
            SetupClickHandlers(onConfirmAction, onDeclineAction);
        }

        private void PopulateTextData(PopupCommonConfirmationData popupData)
        {
            View.GetElement<IElementLabel>(ElementsViewCommonPopupConfirmation.LabelTitle).SetGameDataText(popupData.Title);
            View.GetElement<IElementLabel>(ElementsViewCommonPopupConfirmation.LabelMessage).SetGameDataText(popupData.Message);
            View.GetElement<IElementLabel>(ElementsViewCommonPopupConfirmation.LabelConfirm).SetGameDataText(popupData.ConfirmButton);
            View.GetElement<IElementLabel>(ElementsViewCommonPopupConfirmation.LabelDeny).SetGameDataText(popupData.DeclineButton);
        }

        private void SetupClickHandlers(Action onConfirmAction, Action onDeclineAction)
        {
            View.GetElement<IElementButton>(ElementsViewCommonPopupConfirmation.ButtonConfirm).Register(delegate
            {
                // Only the confirm action is required: it is invoked without a null check, unlike
                // the decline action.
                onConfirmAction.Invoke();
                // The action runs before Disable, so it executes while the popup is still enabled.
                Disable();
            }, true);

            View.GetElement<IElementButton>(ElementsViewCommonPopupConfirmation.ButtonDeny).Register(delegate {
                Declined(onDeclineAction);
            }, true);
            
            // Tapping the background counts as declining and takes the same path as the deny
            // button.
            View.GetElement<IElementButton>(ElementsViewCommonPopupConfirmation.TextureBackground).Register(delegate {
                Declined(onDeclineAction);
            }, true);
        }

        private void Declined(Action onDeclineAction)
        {
            // onDeclineAction defaults to null, so declining with no callback just closes the
            // popup.
            if (onDeclineAction != null)
            {
                onDeclineAction.Invoke();
            }
            Disable();
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            
            // Removes the handlers registered by SetupClickHandlers, whose closures capture that
            // call's actions.
            View.GetElement<IElementButton>(ElementsViewCommonPopupConfirmation.ButtonConfirm).Clear();
            View.GetElement<IElementButton>(ElementsViewCommonPopupConfirmation.ButtonDeny).Clear();
            View.GetElement<IElementButton>(ElementsViewCommonPopupConfirmation.TextureBackground).Clear();
        }
    }
}
