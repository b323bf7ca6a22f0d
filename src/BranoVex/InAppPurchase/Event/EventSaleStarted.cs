using BranoVex.EventDispatcher;
using BranoVex.Data;

namespace BranoVex.InAppPurchase.Event
{
    /// <summary>
    /// Broadcast when a product's sale starts and the server asked for it to be shown in a popup.
    /// </summary>
    public class EventSaleStarted : DispatchedEvent
    {
        public DataContainer<AppProduct> AppProduct { get; internal set; }
    }
}
