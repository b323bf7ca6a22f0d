namespace Rummy.GameTable.Interface.Player
{
    /// <summary>
    /// Screen positions of the seats; the local player is always first.
    /// </summary>
    public enum PlayerSeat
    {
        MY_PLAYER = 0,
        PLAYER_TWO = 1,
        PLAYER_THREE = 2,
        PLAYER_FOUR = 3
    }
}
