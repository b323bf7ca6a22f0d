/*
 * Flags enum with explicit values 100, 1000 and 10000 in place of 0, 1 and 2.
 */
using System;

namespace BranoVex.State
{
    [Flags]
    public enum EnumGameState
    {
        OFFLINE = 100,
        LOBBY = 1000,
        TABLE = 10000
    }
}
