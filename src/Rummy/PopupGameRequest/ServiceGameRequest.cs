/*
 * Keeps the pending table invitations from friends, keyed by friend id, and exchanges invitation
 * packets with the server. Packet listeners fill the dictionary from a full server list or from a
 * single new invitation, then broadcast events. Outgoing invitations and answers go out through
 * the connection, and answering an invitation removes its entry. A popup pages through pending
 * requests with the Get* methods, which move loopIndex and record currentRequestId, and
 * RespondToCurrentRequest answers whichever request they last selected. Status codes for sent
 * invitations and for answers become a localized popup with an OK button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Analytics;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Views;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util.Precondition;
using Rummy.GameTable.Model;
using Rummy.PopupGameRequest.Event;

namespace Rummy.PopupGameRequest
{
    [Singleton]
    public class ServiceGameRequest : IServiceGameRequest
    {
        private readonly Connection connection;
        private readonly IGuiService guiService;
        private readonly AnalyticsManager analyticsManager;
        private readonly GlobalEventDispatcher eventDispatcher;
        /// <summary>
        /// Pending requests keyed by friend id, so a friend has at most one entry and a newer
        /// request replaces the older one.
        /// </summary>
        private readonly Dictionary<long, GameRequest> gameRequests = new Dictionary<long, GameRequest>();
        /// <summary>
        /// Position of the selected request in the dictionary's key enumeration. After removals it
        /// can be past the end until a Get* method wraps it again.
        /// </summary>
        private int loopIndex;

        /// <summary>
        /// Friend id of the request last returned by a getter, so a response reaches that request
        /// even when the enumeration order has changed since.
        /// </summary>
        private long? currentRequestId;

        [Inject]
        public ServiceGameRequest(IGuiService guiService, Connection connection, AnalyticsManager analyticsManager, GlobalEventDispatcher eventDispatcher)
        {
            this.connection = connection;
            this.guiService = guiService;
            this.eventDispatcher = eventDispatcher;
            this.analyticsManager = analyticsManager;
        }

        public int Count
        {
            get { return gameRequests.Count; }
        }

        /// <summary>
        /// Sends every given request in one packet and reports their count to analytics, and an
        /// empty call does neither. The parameter hides the field of the same name, so the pending
        /// dictionary is not touched here.
        /// </summary>
        public void SendGameInvitation(params GameRequest[] gameRequests)
        {
            if (gameRequests.Length > 0)
            {
                connection.SendPacket(new CM_INVITE_TO_TABLE {gameRequests = gameRequests});

                analyticsManager.ReportFriendsInvitedToTable(gameRequests.Length);
            }
        }

        /// <summary>
        /// Result for invitations this client sent. Every listed status, SUCCESS included, shows a
        /// popup under the same title, and an unlisted status shows nothing.
        /// </summary>
        [PacketListener]
        private void HandleInviteToTableResult(SM_INVITE_TO_TABLE_RESULT packet)
        {
            switch (packet.status)
            {
                case TableInvitationStatus.SUCCESS:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_Success);
                    break;
                case TableInvitationStatus.TABLE_IS_FULL:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_TableIsFull);
                    break;
                case TableInvitationStatus.SAME_TABLE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_SameTable);
                    break;
                case TableInvitationStatus.NOT_IN_A_TABLE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_NotInATable);
                    break;
                case TableInvitationStatus.NOT_A_FRIEND:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_NotAFriend);
                    break;
                case TableInvitationStatus.INVALID_IS_OFFLINE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_InvalidIsOffline);
                    break;
                case TableInvitationStatus.INVALID_INVITATION:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_InvalidInvitation);
                    break;
                case TableInvitationStatus.CANNOT_JOIN_TABLE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InviteToTable_MessageTitle, GameDataKey.ServiceGame_InviteToTable_CannotJoinTable);
                    break;
            }
        }

        /// <summary>
        /// Result of this client's answer to an invitation. SUCCESS stays silent, and only the
        /// failure statuses raise a popup.
        /// </summary>
        [PacketListener]
        private void HandleInvitedToTableResponse(SM_TABLE_INVITATION_RESPONSE_RESULT packet)
        {
            switch (packet.status)
            {
                case TableInvitationStatus.SUCCESS:
                    break;
                case TableInvitationStatus.TABLE_IS_FULL:
                    ShowGenericPopup(GameDataKey.ServiceGame_InvitationResponse_MessageTitle, GameDataKey.ServiceGame_InvitationResponse_TableIsFull);
                    break;
                case TableInvitationStatus.SAME_TABLE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InvitationResponse_MessageTitle, GameDataKey.ServiceGame_InvitationResponse_SameTable);
                    break;
                case TableInvitationStatus.NOT_IN_A_TABLE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InvitationResponse_MessageTitle, GameDataKey.ServiceGame_InvitationResponse_NotInATable);
                    break;
                case TableInvitationStatus.NOT_A_FRIEND:
                    ShowGenericPopup(GameDataKey.ServiceGame_InvitationResponse_MessageTitle, GameDataKey.ServiceGame_InvitationResponse_NotAFriend);
                    break;
                case TableInvitationStatus.INVALID_IS_OFFLINE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InvitationResponse_MessageTitle, GameDataKey.ServiceGame_InvitationResponse_InvalidIsOffline);
                    break;
                case TableInvitationStatus.INVALID_INVITATION:
                    ShowGenericPopup(GameDataKey.ServiceGame_InvitationResponse_MessageTitle, GameDataKey.ServiceGame_InvitationResponse_InvalidInvitation);
                    break;
                case TableInvitationStatus.CANNOT_JOIN_TABLE:
                    ShowGenericPopup(GameDataKey.ServiceGame_InvitationResponse_MessageTitle, GameDataKey.ServiceGame_InvitationResponse_CannotJoinTable);
                    break;
            }
        }

        /// <summary>
        /// Merges the server's list into the dictionary: entries with the same friend id are
        /// overwritten, and entries absent from the packet are kept. The event therefore carries
        /// every pending request, not only the ones in this packet.
        /// </summary>
        [PacketListener]
        private void HandleTableInvitations(SM_ALL_GAME_REQUESTS packet)
        {
            foreach (GameRequest gameRequest in packet.gameRequests)
            {
                gameRequests[gameRequest.friendId] = gameRequest;
            }

            eventDispatcher.BroadcastEvent(new EventLoadedGameRequests
            {
                Requests = gameRequests.Values.ToArray()
            });
        }

        [PacketListener]
        private void HandleInvitedToTable(SM_INVITED_TO_TABLE packet)
        {
            // Checked before storing, so a repeated invitation from the same friend updates its
            // entry without announcing a second request.
            bool contains = gameRequests.ContainsKey(packet.gameRequest.friendId);
            gameRequests[packet.gameRequest.friendId] = packet.gameRequest;
            if (!contains)
            {
                eventDispatcher.BroadcastEvent(new EventReceivedGameRequest
                {
                    Request = packet.gameRequest
                });
            }
        }

        public bool HasNoRequests()
        {
            return gameRequests.Count == 0;
        }

        /// <summary>
        /// Precondition: friendId must be pending, because the dictionary indexer throws
        /// KeyNotFoundException while the packet is still being built, before anything is sent. The
        /// entry is removed before the event, so listeners see the shorter list, and loopIndex is
        /// left unchanged.
        /// </summary>
        public void SendGameInvitationResponse(long friendId, bool accepted)
        {
            connection.SendPacket(new CM_TABLE_INVITATION_RESPONSE
            {
                gameRequest = gameRequests[friendId],
                accepted = accepted
            });

            // Read before removal so the event can still carry the answered request.
            GameRequest request = gameRequests[friendId];

            gameRequests.Remove(friendId);

            eventDispatcher.BroadcastEvent(new EventRespondedGameRequest
            {
                Request = request,
                Accept = accepted
            });

            if (accepted)
            {
                analyticsManager.ReportFriendAcceptedInviteToTable();
            }
        }

        /// <summary>
        /// Responds to the request last returned by a getter while it is still pending. Otherwise
        /// it relies on one of the Get* methods having positioned loopIndex within range.
        /// </summary>
        public void RespondToCurrentRequest(bool accept)
        {
            // Uses the remembered id while it is still pending, because removing other entries can
            // shift positions. With keys A, B and C, and C chosen at index 2, answering A leaves
            // two entries, so index 2 no longer reaches C but the id still does. Otherwise it
            // falls back to loopIndex as it stands.
            long friendId = currentRequestId.HasValue && gameRequests.ContainsKey(currentRequestId.Value)
                ? currentRequestId.Value
                : GetRequestByIndex(loopIndex).friendId;
            SendGameInvitationResponse(friendId, accept);
        }

        /// <summary>
        /// Selects the first request in enumeration order.
        /// </summary>
        public GameRequest GetFirstRequest()
        {
            return GetRequest(() =>
            {
                loopIndex = 0;
            });
        }

        /// <summary>
        /// Steps forward and wraps to 0 past the end. With 3 requests and loopIndex 2, this call
        /// selects index 0.
        /// </summary>
        public GameRequest GetNextRequest()
        {
            return GetRequest(() =>
            {
                if (++loopIndex >= gameRequests.Count) {
                    loopIndex = 0;
                }
            });
        }

        /// <summary>
        /// Steps back and wraps to the last index. With 3 requests and loopIndex 0, this call
        /// selects index 2.
        /// </summary>
        public GameRequest GetPreviousRequest()
        {
            return GetRequest(() =>
            {
                if (--loopIndex < 0) {
                    loopIndex = gameRequests.Count - 1;
                }
            });
        }

        /// <summary>
        /// Keeps the current position unless it has fallen off the end and restarts at 0 if so.
        /// That happens, for example, when an answer shrinks 3 entries to 2 while loopIndex is 2.
        /// </summary>
        public GameRequest GetCurrentOrNextRequest()
        {
            return GetRequest(() =>
            {
                if (loopIndex >= gameRequests.Count) {
                    loopIndex = 0;
                }
            });
        }

        /// <summary>
        /// Shared by every Get* method. It checks for at least one request through
        /// Preconditions.CheckArgument before the index moves, so the wrap arithmetic never runs on
        /// an empty dictionary. It then reads the entry at the new position and remembers its
        /// friend id for RespondToCurrentRequest.
        /// </summary>
        private GameRequest GetRequest(Action indexManipulation)
        {
            Preconditions.CheckArgument(!HasNoRequests(), "No game request");
            indexManipulation();
            GameRequest request = GetRequestByIndex(loopIndex);
            currentRequestId = request.friendId;
            return request;
        }

        private GameRequest GetRequestByIndex(int index)
        {
            // ElementAt walks the key collection, so the cost grows with the index, and the
            // position follows the dictionary's enumeration order.
            return gameRequests[gameRequests.Keys.ElementAt(index)];
        }

        /// <summary>
        /// Every status popup shares this layout: a localized title and message, a localized OK
        /// confirm button, and a closable window.
        /// </summary>
        private void ShowGenericPopup(GameDataKey title, GameDataKey message)
        {
            guiService.ShowGenericPopup(new PopupCommonMessageData
            {
                Title = title.ToLocalizationText(),
                Message = message.ToLocalizationText(),
                ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText(),
                Closable = true
            });
        }
    }
}
