/*
 * Holds the active seat and the local time its turn ends, both set only inside the assembly.
 */
using System;

namespace Rummy.GameState.Model
{
    public class ActiveTurnInfoData
    {
        public byte ActiveSeat { get; internal set; }

        public DateTime EndTurnLocalTime { get; internal set; }
    }
}
