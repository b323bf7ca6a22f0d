/*
 * Lobby event carrying the chosen game type, settable only within its assembly.
 */
using Rummy.GameTable.Model;
using BranoVex.EventDispatcher;

namespace Rummy.Lobby.Event
{
    public class EventLobbyRequestJoinGame : DispatchedEvent
    {
        public GameType GameType { get; internal set;}
    }
}
