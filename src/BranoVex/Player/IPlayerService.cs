/*
 * Declares reading and adding a player's chips and premium currency, game counts and Facebook
 * link; chips are added as int but read back as long.
 */
namespace BranoVex.Player
{
    public interface IPlayerService
    {
        void AddPremiumCurrency(int currency);
        void AddChips(int amount);

        long GetPlayerChips();

        int GetGamesPlayed();
        int GetGamesWon();

        bool IsFBConnected();
    }
}
