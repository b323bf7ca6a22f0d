/*
 * Declares the friend service contract. It exposes incoming friend requests through a count and
 * first, next, previous and current-or-next getters, and it answers the current request. It sends
 * requests and responses by player id, and it looks up, checks, removes or builds FriendData from
 * packet data. OnFriendsDataUpdated signals changes, and ImplementedBy names ServiceFriend.
 */
using System;
using CmnTools.Suice;
using BranoVex.Friend;
using Calleza.Packets;

namespace BranoVex.InviteFriend
{
    [ImplementedBy(typeof(ServiceFriend))]
    public interface IServiceFriend
    {
        event Action OnFriendsDataUpdated;

        int RequestCount { get; }

        bool HasNoRequests();
        void RespondToCurrentRequest(bool accept);
        FriendDataBasePacketData GetNextRequest();
        FriendDataBasePacketData GetFirstRequest();
        FriendDataBasePacketData GetPreviousRequest();
        FriendDataBasePacketData GetCurrentOrNextRequest();
        void SendFriendRequest(long playerIdToInvite);
        void SendFriendInvitationResponse(long friendId, bool accepted);
        bool HasNoFriends();
        bool HasFriend(long friendId);
        FriendData GetFriend(long friendId);
        void RemoveFriend(long friendIdToRemove);
        FriendData CreateFriendData(FriendDataBasePacketData friendPacketData);
    }
}
