/*
 * ACTIVE_TURN is 0, and DECLARATION, the last, is 5.
 */
namespace Rummy.GameState.Model
{
    public enum RummyGamerState
    {
        ACTIVE_TURN,
        WAITING_FOR_NEXT_GAME,

        DROPPED,
        WAITING_FOR_TURN,
        DECLARED,
        DECLARATION
    }
}
