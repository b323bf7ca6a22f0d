/*
 * The flag values are powers of ten, and DAYS at 1000000 skips 100000.
 */
using System;

namespace BranoVex.Util.Extension
{
    [Flags]
    public enum EnumTimeSpan
    {
        SECONDS = 100,
        MINUTES = 1000,
        HOURS = 10000,
        DAYS = 1000000
    }
}
