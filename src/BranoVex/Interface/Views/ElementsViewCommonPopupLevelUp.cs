/*
 * Element identifiers for the level-up popup: cancel, share and tint buttons, max bet, chips and
 * level labels, and three mapped labels.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupLevelUp
    {
        ElementButtonCancel,
        ElementButtonShare,
        ElementButtonTint,
        ElementLabelMaxBet,
        ElementLabelChips,
        ElementLabelLevel,
        MappedLabelLevelUp,
        MappedLabelReward,
        MappedLabelShare
    }
}
