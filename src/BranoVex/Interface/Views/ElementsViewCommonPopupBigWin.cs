/*
 * Element identifiers for the big-win popup, with element entries followed by mapped labels, each
 * valued by position.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupBigWin
    {
        ElementButtonCancel,
        ElementButtonShare,
        ElementButtonTint,
        ElementLabelChip,
        MappedLabelBigWinner,
        MappedLabelChipsWon,
        MappedLabelCongrats,
        MappedLabelReward,
        MappedLabelShare
    }
}
