/*
 * Identifiers for the generic popup's button and label prefabs.
 */
namespace BranoVex.Interface.PopupGeneric
{
    public enum ElementsPrefabButton
    {
        ElementButtonPopupGeneric,
        ElementLabelPopupGeneric
    }
}
