/*
 * Message popup texts plus a flag that decides whether it can be closed.
 */
namespace BranoVex.Interface.Common.PopupConfirmation
{
    public class PopupCommonMessageData : PopupMessageData
    {
        public bool Closable;
    }
}
