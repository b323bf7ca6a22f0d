namespace Rummy.GameTable.Interface.PlayingDeck
{
    /// <summary>
    /// Anchors that are not seats; negative, so they never meet a seat position.
    /// </summary>
    public enum AnchorReference
    {
        OPEN_DECK = -1,
        PLAYER = -2
    }
}
