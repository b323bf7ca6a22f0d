/*
 * Extends the label contract with a timer that takes a finish DateTime and an EnumTimeSpan format
 * with separators. It can be stopped and raises OnTimerFinish.
 */
using BranoVex.Util.Extension;
using System;

namespace BranoVex.Interface.Element
{
    public interface IElementLabelTimer : IElementLabel
    {
        event Action OnTimerFinish;

        void StartTimer(DateTime timeFinish, EnumTimeSpan timeFormat, params string[] timeSeperators);
        void StopTimer();
    }
}
