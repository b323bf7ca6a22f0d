using BranoVex.EventDispatcher;

namespace BranoVex.Game.Event
{
    /// <summary>
    /// The server refused to seat the player, for the given reason.
    /// </summary>
    public class EventJoinGameFailed : DispatchedEvent
    {
        public Rummy.Lobby.JoinGameFailReason Reason { get; internal set; }
    }
}
