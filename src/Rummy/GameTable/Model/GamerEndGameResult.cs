/*
 * Pairs a seat with its end-of-game points and winnings.
 */
namespace Rummy.GameTable.Model
{
    public struct GamerEndGameResult
    {
        public TableSeatData TableSeatData { get; internal set; }
        public int Points { get; internal set; }
        public long Winnings { get; internal set; }
    }
}
