/*
 * Keeps a client-side store of the player's friends and of incoming friend requests, each in a
 * dictionary keyed by server id. Packet listeners fill and update these dictionaries from server
 * messages and then broadcast matching events, while OnFriendsDataUpdated fires only when the
 * friend set grows or shrinks. Public methods that add, remove or answer send client packets and
 * show popups; a friend is dropped locally only when the server's removal packet arrives. Pending
 * requests are browsed through a shared cyclic cursor that each getter moves before reading, and
 * RespondToCurrentRequest answers the request that was read last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Friend;
using BranoVex.Friend.Event;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Views;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util.Precondition;
using Calleza.Packets;
using UnityEngine;
using Rummy.Config;

namespace BranoVex.InviteFriend
{
    [Singleton]
    public class ServiceFriend : IServiceFriend
    {
        public event Action OnFriendsDataUpdated;

        /// <summary>
        /// Friends by server id. The values are the same instances handed out in events, so online
        /// updates change them in place.
        /// </summary>
        private readonly Dictionary<long, FriendData> friendsData = new Dictionary<long, FriendData>();
        /// <summary>
        /// Pending incoming requests by inviter id, with one entry per inviter; a later packet for
        /// the same id replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<long, FriendDataBasePacketData> friendRequests = new Dictionary<long, FriendDataBasePacketData>();
        private readonly Connection connection;
        private readonly IGuiService guiService;
        private readonly IRummyServerConfig serverConfig;
        private readonly GlobalEventDispatcher eventDispatcher;

        /// <summary>
        /// Cursor into the enumeration order of friendRequests' keys. It is shared by all request
        /// getters and is not adjusted when requests are added or removed.
        /// </summary>
        private int loopIndex = 0;

        /// <summary>
        /// Inviter id of the request last returned by a getter, so a response reaches that request
        /// even when the enumeration order has changed since.
        /// </summary>
        private long? currentRequestId;
        
        public int RequestCount {
            get { return friendRequests.Count; }
        }

        [Inject]
        public ServiceFriend(IGuiService guiService, GlobalEventDispatcher eventDispatcher, 
                             Connection connection, IRummyServerConfig serverConfig)
        {
            this.connection = connection;
            this.guiService = guiService;
            this.serverConfig = serverConfig;
            this.eventDispatcher = eventDispatcher;
        }
        #region Friends

        [PacketListener]
        private void OnFriendLoggedIn(SM_FRIEND_LOGGED_IN friendLoggedIn)
        {
            UpdateFriendOnlineStatus(friendLoggedIn.friendId, true);
        }

        [PacketListener]
        private void OnFriendLoggedOut(SM_FRIEND_LOGGED_OUT friendLoggedOut)
        {
            UpdateFriendOnlineStatus(friendLoggedOut.friendId, false);
        }

        /// <summary>
        /// SM_NEW_FRIEND_DATA is also handled by OnReceivedNewFriend. If both run for one packet,
        /// AddFriend in the second call finds the id already stored and only refreshes its online
        /// flag, so one FriendData is kept while two different events go out.
        /// </summary>
        [PacketListener]
        private void OnNewFriendJoinedGame(SM_NEW_FRIEND_DATA newFriendPacket)
        {
            FriendData newFriend = AddFriend(newFriendPacket.friendData);
            eventDispatcher.BroadcastEvent(new EventFriendInvitationAccepted {NewFriend = newFriend});
        }

        [PacketListener]
        private void OnFriendRemoved(SM_REMOVE_FRIEND friendRemovePacket)
        {
            // Unknown ids are ignored, with no event and no log.
            FriendData removedFriend;
            if (friendsData.TryGetValue(friendRemovePacket.removedFriendId, out removedFriend))
            {
                friendsData.Remove(friendRemovePacket.removedFriendId);
                if (OnFriendsDataUpdated != null)
                {
                    // Listeners of this callback see the dictionary already without the friend,
                    // before the removal event is broadcast.
                    OnFriendsDataUpdated();
                }
                eventDispatcher.BroadcastEvent(new EventRemoveFriend {FriendData = removedFriend});
            }
        }
        
        [PacketListener]
        private void OnReceivedNewFriend(SM_NEW_FRIEND_DATA newFriendInfo)
        {
            eventDispatcher.BroadcastEvent(new EventAddFriend{FriendData = AddFriend(newFriendInfo.friendData)});
        }

        [PacketListener]
        private void OnReceivedFriendList(SM_FRIEND_INFO friendInfoPacket)
        {
            // Merges into the existing set, so friends missing from this list stay stored.
            foreach (FriendPacketData friend in friendInfoPacket.friendsList)
            {
                AddFriend(friend);
            }
            // The event carries every stored friend, not only those in this packet, in dictionary
            // order.
            eventDispatcher.BroadcastEvent(new EventLoadedFriends
                {Friends = friendsData.Values.ToArray()});
        }

        [EventListener]
        private void OnFBInviteFriend(EventFBInviteFriend evt)
        {
            // A count of zero or below shows nothing. Example: 3 invites with a play reward of 50
            // fill the message with 3, 50 and 150.
            if (evt.CountInviteFriend > 0)
            {
                guiService.ShowGenericPopup(new PopupCommonMessageData
                {
                    Title = GameDataKey.P31Facebook_InviteFriends_MessageTitle.ToLocalizationText(),
                    Message = GameDataKey.P31Facebook_InviteFriends_Message.ToLocalizationText(evt.CountInviteFriend, serverConfig.FbFriendInvitationPlayReward.Data, evt.CountInviteFriend*serverConfig.FbFriendInvitationPlayReward.Data),
                    ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText(),
                    Closable = true
                }, false, null, null);
            }
        }

        private void UpdateFriendOnlineStatus(long friendId, bool online)
        {
            FriendData friendData;
            if (friendsData.TryGetValue(friendId, out friendData))
            {
                // Mutates the existing container instead of replacing it, so anything holding this
                // FriendData's Online sees the new value.
                friendData.Online.Data = online;
            }
            else
            {
                // A status for an unknown id is logged but does not create an entry.
                Debug.LogError("Server sent update online status to client when friend doesn't exist!");
            }
        }
        
        /// <summary>
        /// Builds a fresh record without storing it; the online flag gets its own new container,
        /// seeded from the packet.
        /// </summary>
        public FriendData CreateFriendData(FriendDataBasePacketData friendPacketData)
        {
            return new FriendData(friendPacketData.id, 
                                  friendPacketData.displayName, 
                                  friendPacketData.facebookId,
                                  new DataContainer<bool>(friendPacketData.online));
        }

        private FriendData AddFriend(FriendPacketData friendPacketData)
        {
            FriendData friendData;
            // A friend already known keeps its name and Facebook id, because those fields are
            // readonly. Only the online flag is refreshed, and OnFriendsDataUpdated is not raised.
            if( friendsData.TryGetValue(friendPacketData.id, out friendData))
            {
                friendData.Online.Data = friendPacketData.online;
            }
            else
            {
                friendData = CreateFriendData(friendPacketData);
                friendsData.Add(friendPacketData.id, friendData);

                if (OnFriendsDataUpdated != null)
                {
                    OnFriendsDataUpdated();
                }
            }

            // Returns the stored instance in both branches, so callers and events share one object
            // per friend id.
            return friendData;        
        }

        public FriendData GetFriend(long friendId)
        {
            // Throws KeyNotFoundException for an id that is not in the friend list; check
            // HasFriend first.
            return friendsData[friendId];
        }

        public void RemoveFriend(long friendIdToRemove)
        {
            // Only asks the server; the local entry is dropped later, when SM_REMOVE_FRIEND
            // reaches OnFriendRemoved.
            connection.SendPacket(new CM_REMOVE_FRIEND
                                      {
                                          friendId = friendIdToRemove
                                      });
            guiService.ShowGenericPopup(new PopupCommonMessageData
                {
                    Title = GameDataKey.ServiceFriend_RemoveFriendConfirmation_MessageTitle.ToLocalizationText(), 
                    Message = GameDataKey.ServiceFriend_RemoveFriendConfirmation_Message.ToLocalizationText(),
                    ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText(),
                    Closable = true
                }, true, null, null);
        }

        public bool HasFriend(long friendId)
        {
            return friendsData.ContainsKey(friendId);
        }

        public bool HasNoFriends()
        {
            return friendsData.Count() == 0;
        }
        #endregion


        #region Friends Requests

        [PacketListener]
        private void OnReceivedFriendInvitation(SM_FRIEND_INVITATION friendInvitationPacket)
        {
            Debug.Log ("New friend request");
            // Indexer assignment keeps one request per inviter id and overwrites a repeated
            // invitation, where Add would throw.
            friendRequests[friendInvitationPacket.inviterData.id] = friendInvitationPacket.inviterData;
            eventDispatcher.BroadcastEvent(new EventReceivedFriendRequest{RequestedFriend = friendInvitationPacket.inviterData});
        }

        [PacketListener]
        private void OnReceivedPendingRequests(SM_FRIEND_PENDING_REQUESTS pendingRequestsPacket)
        {
            // Merges into the stored requests rather than replacing them, so earlier requests
            // stay.
            foreach (var receivedRequest in pendingRequestsPacket.pendingRequests)
            {
                friendRequests[receivedRequest.id] = receivedRequest;
            }
            
            // Logs the packet's count, which can differ from the stored total after merging.
            Debug.Log("Pending friend requests: " + pendingRequestsPacket.pendingRequests.Count());

            // Carries all stored requests, including those received before this packet.
            eventDispatcher.BroadcastEvent(new EventLoadedFriendRequests
                                               {FriendRequests = friendRequests.Values.ToArray()});
        }

        public void SendFriendRequest(long playerIdToInvite)
        {
            // Changes no local state; the invited player is not added as a friend here.
            connection.SendPacket(new CM_SEND_FRIEND_INVITATION
                {
                    invitedId = playerIdToInvite
                });
            guiService.ShowGenericPopup(new PopupCommonMessageData
                {
                    Title = GameDataKey.ServiceFriend_AddFriendConfirmation_MessageTitle.ToLocalizationText(), 
                    Message = GameDataKey.ServiceFriend_AddFriendConfirmation_Message.ToLocalizationText(),
                    ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText(),
                    Closable = true
                }, true, null, null);
        }

        public void SendFriendInvitationResponse(long friendId, bool accepted)
        {
            connection.SendPacket(new CM_FRIEND_INVITATION_RESPONSE
                {
                    accept = accepted,
                    inviterId = friendId
                });
            // The indexer throws KeyNotFoundException when friendId is not pending, and by then
            // the response packet has already been sent.
            FriendDataBasePacketData friendRequest = friendRequests[friendId];
            // The removal can change the key order, so loopIndex may now point at a different
            // request or past the end.
            friendRequests.Remove(friendId);
            eventDispatcher.BroadcastEvent(new EventRespondedFriendRequest
                                               {RequestedFriend = friendRequest, Accepted = accepted});
        }

        public void RespondToCurrentRequest(bool accept)
        {
            // The request last returned by a getter is answered while it is still pending. Otherwise
            // loopIndex is used as it stands. After a removal it can equal Count, so call
            // GetCurrentOrNextRequest first to wrap it.
            long requestId = currentRequestId.HasValue && friendRequests.ContainsKey(currentRequestId.Value)
                ? currentRequestId.Value
                : GetRequestByIndex(loopIndex).id;
            // The answered request is removed, so on the next call currentRequestId no longer
            // matches a pending key and loopIndex decides.
            SendFriendInvitationResponse(requestId, accept);
        }

        public FriendDataBasePacketData GetFirstRequest()
        {
            // Resets the cursor, so the first key in dictionary order is returned.
            return GetRequest(() => loopIndex = 0);
        }

        public FriendDataBasePacketData GetCurrentOrNextRequest()
        {
            return GetRequest(() =>
            {
                // Wraps an index that removals have left at or past the end. Example: with Count
                // 2, a loopIndex of 2 becomes 0.
                if (loopIndex >= friendRequests.Count())
                {
                    loopIndex = 0;
                }
            });
        }

        public FriendDataBasePacketData GetNextRequest()
        {
            return GetRequest(() =>
            {
                // Increments first, then wraps. Example: with Count 3, loopIndex moves from 2 to
                // 3, which wraps to 0.
                if (++loopIndex >= friendRequests.Count())
                {
                    loopIndex = 0;
                }
            });
        }

        public FriendDataBasePacketData GetPreviousRequest()
        {
            return GetRequest(() =>
            {
                // Example: with Count 3, loopIndex moves from 0 to -1 and wraps to 2.
                if (--loopIndex < 0)
                {
                    loopIndex = friendRequests.Count() - 1;
                }
            });
        }

        public bool HasNoRequests()
        {
            return friendRequests.Count() == 0;
        }

        private FriendDataBasePacketData GetRequest(Action indexManipulation)
        {
            // Checked before indexManipulation runs, so the wrap lambdas never see Count 0, where
            // GetPreviousRequest would set loopIndex to -1.
            Preconditions.CheckArgument(!HasNoRequests(), "No friend requests");
            indexManipulation();
            FriendDataBasePacketData request = GetRequestByIndex(loopIndex);
            currentRequestId = request.id;
            return request;
        }
        
        private FriendDataBasePacketData GetRequestByIndex(int index)
        {
            // The positional lookup over Keys enumerates up to index on each call; an index at or
            // past Count makes ElementAt throw ArgumentOutOfRangeException.
            return friendRequests[friendRequests.Keys.ElementAt(index)];
        }
        #endregion
    }
}
