/*
 * Event that carries a profile response: the player's data and whether that player is online, is
 * the local player or is a friend. Its values are set only by the constructor.
 */
using BranoVex.EventDispatcher;
using Rummy.Player.Model;

namespace Rummy.PopupProfile.Event
{
    public class EventProfileResponse : DispatchedEvent
    {
        public EventProfileResponse(PlayerData playerData, bool isOnline, bool isMyPlayer, bool isFriend)
        {
            PlayerData = playerData;
            IsOnline = isOnline;
            IsMyPlayer = isMyPlayer;
            IsFriend = isFriend;
        }

        public bool IsOnline { get; private set; }
        public bool IsFriend { get; private set; }
        public bool IsMyPlayer { get; private set; }
        public PlayerData PlayerData { get; private set; }
    }
}
