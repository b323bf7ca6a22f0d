/*
 * PLAYING_GAME is 0, STARTING_GAME is 1 and WAITING_FOR_PLAYERS is 2.
 */
using UnityEngine;

namespace Rummy.GameTable.Model
{
    public enum TableState
    {
        PLAYING_GAME = 0,
        STARTING_GAME = 1,
        WAITING_FOR_PLAYERS = 2
    }
}
