/*
 * Abstract message popup that registers itself with the GUI service on Initialize. Each
 * SetInformation call sets the texts and switches between two states: closable, with a confirm
 * button and background dismissal, or not closable, with the confirm button hidden and a loading
 * sprite shown. The confirm button's close handler is wired once in SetupInterface, while the
 * background handler is added or removed on every call.
 */
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.PopupConfirmation
{
    public abstract class ControllerCommonPopupMessage: GuiPopupController
    {
        protected ControllerCommonPopupMessage(IGuiService guiService) : base(guiService)
        {
        }
        
        public override void Initialize()
        {
            base.Initialize();
            GuiService.RegisterCommonMessagePopup(this);
        }

        protected override void SetupInterface()
        {
            View.GetElement<IElementButton>(ElementsViewCommonPopupMessage.ButtonConfirm).Register(OnClickCancel, false);
        }
        
        public void SetInformation(PopupCommonMessageData popupData)
        {
            PopulateTextData(popupData);
            SetupCloseableState(popupData.Closable);
            AllowDismissingPopupByClickingOutside(popupData.Closable);
        }

        private void PopulateTextData(PopupCommonMessageData popupData)
        {
            View.GetElement<IElementLabel>(ElementsViewCommonPopupMessage.LabelTitle).SetGameDataText(popupData.Title);
            View.GetElement<IElementLabel>(ElementsViewCommonPopupMessage.LabelMessage).SetGameDataText(popupData.Message);
            // The confirm label is set only when closable, because otherwise its button is hidden.
            if (popupData.Closable)
            {
                View.GetElement<IElementLabel>(ElementsViewCommonPopupMessage.LabelConfirm).SetGameDataText(popupData.ConfirmButton);
            }
        }

        private void AllowDismissingPopupByClickingOutside(bool closable)
        {
            // Registering or unregistering on every call keeps the previous call's state from
            // carrying over to a popup that can't be closed.
            if (closable)
            {
                View.GetElement<IElementButton>(ElementsViewCommonPopupMessage.TextureBackground).Register(OnClickCancel, false);
            }
            else
            {
                View.GetElement<IElementButton>(ElementsViewCommonPopupMessage.TextureBackground).Unregister(OnClickCancel);
            }
        }
        
        private void SetupCloseableState(bool closable)
        {
            // Confirm button and loading sprite are mutually exclusive: closable true shows the
            // button and hides the sprite.
            View.GetElement<IElementButton>(ElementsViewCommonPopupMessage.ButtonConfirm).SetActive(closable);
            View.GetElement<IElementSprite>(ElementsViewCommonPopupMessage.SpriteLoading).SetActive(!closable);
        }
    }
}
