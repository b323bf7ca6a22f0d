/*
 * Event holding the player's drawn card as a GroupedCard, set only within its assembly.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event {
    public class EventReceivedMyDrawnCard : DispatchedEvent {
        public GroupedCard Card { get; internal set; }
    }
}
