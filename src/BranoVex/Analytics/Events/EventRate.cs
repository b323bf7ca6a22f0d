/*
 * Carries one rate-us popup outcome: whether rate-now was clicked and the popup count, both fixed
 * when the event is constructed.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Analytics.Events
{
    public class EventRate : DispatchedEvent
    {
        public readonly bool rateUsNowClicked;
        public readonly int rateUsPopupCount;

        public EventRate(bool rateUsNowClicked, int rateUsPopupCount)
        {
            this.rateUsNowClicked = rateUsNowClicked;
            this.rateUsPopupCount = rateUsPopupCount;
        }
    }
}
