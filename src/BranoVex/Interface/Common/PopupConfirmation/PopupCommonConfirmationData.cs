/*
 * Confirmation popup texts, adding the decline button label to the shared ones.
 */
namespace BranoVex.Interface.Common.PopupConfirmation
{
    public class PopupCommonConfirmationData : PopupMessageData
    {
        public Localization.LocalizationText DeclineButton;
    }
}
