namespace Rummy.GameTable.Interface.PlayingDeck
{
    /// <summary>
    /// Deck anchors in front of the seats; the values are the seat positions, which the decks use
    /// as keys directly.
    /// </summary>
    public enum AnchorId
    {
        RUMMY_DECK_ONE = 0,
        RUMMY_DECK_TWO = 1,
        RUMMY_DECK_THREE = 2,
        RUMMY_DECK_FOUR = 3
    }
}
