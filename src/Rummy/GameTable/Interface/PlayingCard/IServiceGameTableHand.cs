namespace Rummy.GameTable.Interface.PlayingCard
{
    /// <summary>
    /// The local player's hand as card groups. Its callers hold ServiceGameTableHand itself, so
    /// the interface offers no calls.
    /// </summary>
    public interface IServiceGameTableHand
    {
    }
}
