/*
 * Immutable level snapshot: the current level and exp, the exp needed for the next level, and the
 * rank name.
 */
namespace Rummy.Player.Model
{
    public struct LevelData
    {
        public readonly int level;
        public readonly long exp;
        public readonly long nextLevelExp;
        public readonly string rank;

        public LevelData(int level, long exp, long nextLevelExp, string rank)
        {
            this.level = level;
            this.exp = exp;
            this.nextLevelExp = nextLevelExp;
            this.rank = rank;
        }
    }
}
