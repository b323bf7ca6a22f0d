/*
 * Event raised when a store product is seen for the first time; it carries the product's shared
 * data container.
 */
using UnityEngine;
using BranoVex.EventDispatcher;
using BranoVex.Data;

namespace BranoVex.InAppPurchase.Event
{
    public class EventNewAppProduct : DispatchedEvent
    {
        public DataContainer<AppProduct> AppProduct { get; internal set; }
    }
}
