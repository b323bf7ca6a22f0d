/*
 * Two element identifiers for the come-back bonus popup, valued 0 and 1.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupComeBackBonus
    {
        ElementButtonTint,
        MappedLabelComeBackBonus,
    }
}
