/*
 * Two element identifiers for the common notification view: its button and message label.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonNotification
    {
        ElementButtonNotification,
        ElementLabelMessage
    }
}
