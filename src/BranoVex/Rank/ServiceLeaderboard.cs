/*
 * Serves leaderboard data keyed by group id and ranking id, and caches every SM_LEADERBOARD packet
 * the server sends. RequestLeaderboard answers from the cache by broadcasting
 * EventReceivedLeaderboardInfo while the entry is fresh, and otherwise sends
 * CM_REQUEST_LEADERBOARD. The reply reaches OnReceiveLeaderboard, which updates the cache and
 * broadcasts the same event, so listeners get one event type for both cache hits and server
 * replies.
 */
using System;
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.Network;
using BranoVex.Network.Packets;
using System.Collections.Generic;
using Calleza.Packets;
using BranoVex.Rank.Event;


namespace BranoVex.Rank
{
    [Singleton]
    public class ServiceLeaderboard : IServiceLeaderboard
    {
        private readonly Connection connection;
        private readonly GlobalEventDispatcher eventDispatcher;
        /// <summary>
        /// Group id maps to ranking id, which maps to the latest packet for that pair.
        /// </summary>
        private readonly Dictionary<byte, Dictionary<byte, SM_LEADERBOARD>> cachedCollection = new Dictionary<byte, Dictionary<byte, SM_LEADERBOARD>>();

        [Inject]
        public ServiceLeaderboard(Connection connection, GlobalEventDispatcher eventDispatcher)
        {
            this.connection = connection;
            this.eventDispatcher = eventDispatcher;
        }
        
        public void RequestLeaderboard(byte groupId, byte rankId)
        {
            if(cachedCollection.ContainsKey(groupId) && cachedCollection[groupId].ContainsKey(rankId))
            {
                // refreshTime is compared with DateTime.Now.Ticks; resetTime is in epoch ms, as the
                // popup's reset timer reads it.
                bool isAfterNextReset = DateTime.Now.Ticks > cachedCollection[groupId][rankId].refreshTime;
                // A resetTime of 0 disables this check, leaving refreshTime as the only expiry.
                bool isAfterResetTime = cachedCollection[groupId][rankId].resetTime != 0 && DateTime.Now > BranoVex.Util.DateUtil.GetDateTime(cachedCollection[groupId][rankId].resetTime);
                
                // The entry is refetched if either time has passed; otherwise the cached packet is
                // rebroadcast with no network call.
                if(isAfterNextReset || isAfterResetTime)
                {
                    SendRequest(groupId, rankId);
                }
                else
                {
                    eventDispatcher.BroadcastEvent(new EventReceivedLeaderboardInfo(cachedCollection[groupId][rankId]));
                }
            }
            else
            {
                SendRequest(groupId, rankId);
            }
        }

        private void SendRequest(byte groupId, byte rankId)
        {
            connection.SendPacket(new CM_REQUEST_LEADERBOARD
            {
                groupId = groupId,
                rankingId = rankId,
            });
        }

        [PacketListener]
        private void OnReceiveLeaderboard(SM_LEADERBOARD packet)
        {
            CacheCollection(packet);
            eventDispatcher.BroadcastEvent(new EventReceivedLeaderboardInfo(packet));
        }

        /// <summary>
        /// The inner dictionary is created on the first packet for a group, and a newer packet
        /// replaces the older one, so each pair keeps one packet.
        /// </summary>
        private void CacheCollection(SM_LEADERBOARD packet)
        {
            if(!cachedCollection.ContainsKey(packet.groupId))
            {
                cachedCollection.Add(packet.groupId, new Dictionary<byte, SM_LEADERBOARD>());
            }

            if(cachedCollection[packet.groupId].ContainsKey(packet.rankingId))
            {
                cachedCollection[packet.groupId][packet.rankingId] = packet;
            }
            else
            {
                cachedCollection[packet.groupId].Add(packet.rankingId, packet);
            }
        }
    }
}
