/*
 * Localized texts shared by popups: title, message and confirm button label.
 */
using BranoVex.Localization;

namespace BranoVex.Interface.Common.PopupConfirmation
{
    public class PopupMessageData
    {
        public LocalizationText Title;
        public LocalizationText Message;
        public LocalizationText ConfirmButton;
    }
}
