/*
 * Hands the joined table's data to listeners that keep it for seat lookups.
 */
using Rummy.GameTable.Model;
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Event
{
    public class EventTableJoined : DispatchedEvent
    {
        public TableData TableData { get; internal set; }
    }
}
