/*
 * Element identifiers for the game result popup. DynamicViewGameResultPlayer0 to Player2 take
 * values 0 to 2, so an int index in that range casts to the matching player entry.
 * DynamicViewGameResultWinner follows at 3.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupGameResult
    {
        DynamicViewGameResultPlayer0,
        DynamicViewGameResultPlayer1,
        DynamicViewGameResultPlayer2,
        DynamicViewGameResultWinner,
        ElementButtonCancel,
        ElementButtonTint,
        ElementLabelId,
        ElementSpriteBackground,
        MappedLabelHand,
        MappedLabelPlayer,
        MappedLabelPoints,
        MappedLabelRank,
        MappedLabelTitleGameResults,
        MappedLabelTotalPoints
    }
}
