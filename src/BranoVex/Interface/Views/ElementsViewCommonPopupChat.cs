/*
 * Element identifiers for the chat popup. They cover a dynamic item, buttons, an input, scrolls, a
 * text message and mapped labels, each valued by position.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupChat
    {
        DynamicItemPDM,
        ElementButtonAddPDM,
        ElementButtonCancel,
        ElementButtonSend,
        ElementChatInput,
        ElementScrollPDM,
        ElementScrollTextMessage,
        ElementTextMessage,
        MappedLabelPDM,
        MappedLabelSend
    }
}
