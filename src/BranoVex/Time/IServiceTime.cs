/*
 * Converts a server time given as a long into a local DateTime.
 */
using CmnTools.Suice;
using System;

namespace BranoVex.Time
{
    [ImplementedBy(typeof(ServiceTime))]
    public interface IServiceTime
    {
        DateTime GetLocalDateTime(long serverTime);
    }
}
