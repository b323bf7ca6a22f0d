/*
 * Element identifiers for the three-hands-in-a-row popup: cancel, share and tint buttons, a chip
 * label and five mapped labels.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupThreeHandsInARow
    {
        ElementButtonCancel,
        ElementButtonShare,
        ElementButtonTint,
        ElementLabelChip,
        MappedLabelChipsWon,
        MappedLabelGreat,
        MappedLabelReward,
        MappedLabelShare,
        MappedLabelThreeHands
    }
}
