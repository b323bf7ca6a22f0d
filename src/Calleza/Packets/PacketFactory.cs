/*
 * Maps each packet type and packet-data type to a numeric id by overriding RegisterPackets, and
 * defines two packets, CM_CHANGE_AVATAR and SM_CONFIG, whose read and write methods fix their
 * field layouts. The registration table and the serializers work together: a type is known by the
 * id registered here, and its body is the sequence of protocol reads and writes below. In each
 * packet the write order mirrors the read order field by field, so an instance round-trips through
 * the same protocol.
 */
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    /// <summary>
    /// Concrete factory whose only configuration is the registration table below.
    /// </summary>
    public class PacketFactory : PacketFactoryImpl 
    {
        public PacketFactory()
        {
        }

        /// <summary>
        /// Ids rise strictly down the list and none repeats, so a new type can take the next free
        /// number in its block. The gaps stay as they are: 34, 35, 1025, 1032, 1059 and 1061 have
        /// no type here.
        /// </summary>
        protected override void RegisterPackets()
        {
            RegisterPacket<SM_BATCHED_PACKET>(1);
            // Older and newer auth packets are both registered, at 2 and 3 and again at 55 and 56,
            // so each keeps a distinct id.
            RegisterPacket<CM_DEVICE_AUTH_OLD>(2);
            RegisterPacket<CM_FACEBOOK_AUTH_OLD>(3);
            RegisterPacket<SM_AUTH_RESPONSE>(4);
            RegisterPacket<CM_EXCHANGE_CURRENCY>(5);
            RegisterPacket<SM_DAILY_REWARD>(6);
            RegisterPacket<CM_FB_INVITES_REQUEST>(7);
            RegisterPacket<SM_REWARD_FOR_INVITED_FRIEND>(8);
            RegisterPacket<SM_CONNECT_TO_FACEBOOK_REWARD>(9);
            RegisterPacket<CM_FRIEND_INVITATION_RESPONSE>(10);
            RegisterPacket<CM_REMOVE_FRIEND>(11);
            RegisterPacket<CM_SEND_FRIEND_INVITATION>(12);
            // Types without the CM_ or SM_ prefix, such as this one at 13, share the same id
            // sequence as the messages.
            RegisterPacket<FriendDataBasePacketData>(13);
            RegisterPacket<SM_FRIEND_INVITATION>(14);
            RegisterPacket<SM_FRIEND_LOGGED_IN>(15);
            RegisterPacket<SM_FRIEND_LOGGED_OUT>(16);
            RegisterPacket<SM_REMOVE_FRIEND>(17);
            RegisterPacket<CM_REQUEST_LEADERBOARD>(18);
            RegisterPacket<LeaderboardEntry>(19);
            RegisterPacket<SM_LEADERBOARD>(20);
            RegisterPacket<PING>(21);
            RegisterPacket<PONG>(22);
            RegisterPacket<SM_CONNECTION_CLOSED>(23);
            RegisterPacket<SM_INIT>(24);
            RegisterPacket<SM_REQUEST_RESPONSE>(25);
            RegisterPacket<SM_CHIPS_UPDATED>(26);
            RegisterPacket<SM_EXP_UPDATED>(27);
            RegisterPacket<SM_PREMIUM_CURRENCY_UPDATED>(28);
            RegisterPacket<CM_GOOGLE_APP_PURCHASE>(29);
            RegisterPacket<CM_ITUNES_PURCHASE>(30);
            RegisterPacket<PurchaseConfigPacketData>(31);
            RegisterPacket<SM_PURCHASES_CONFIGURATION>(32);
            RegisterPacket<SM_PURCHASE_RESULT>(33);
            RegisterPacket<CM_REGISTER_DEVICE_PUSH_NOTIFICATION>(36);
            RegisterPacket<SM_CLIENT_UPDATE_REWARD>(37);
            RegisterPacket<SM_FRIEND_PENDING_REQUESTS>(38);
            RegisterPacket<CM_COLLECT_TREASURE_CHEST>(39);
            RegisterPacket<SM_TREASURE_CHEST_COLLECTION_FAILED>(40);
            RegisterPacket<SM_TREASURE_CHEST_COLLECTION_SUCCESS>(41);
            RegisterPacket<SM_TREASURE_CHEST_TIME>(42);
            RegisterPacket<DayConfigPacketData>(43);
            RegisterPacket<DailyRewardConfigPacketData>(44);
            RegisterPacket<SM_SALES_CONFIGURATION>(45);
            RegisterPacket<CM_UNLOCK_SALE>(46);
            RegisterPacket<SM_SALE_UNLOCK_FAILED>(47);
            RegisterPacket<SM_UNLOCKED_SALE>(48);
            RegisterPacket<SalePacketData>(49);
            RegisterPacket<SM_REMOVE_SALE>(50);
            RegisterPacket<SM_FRIEND_INVITATION_DENIED>(51);
            RegisterPacket<SM_NOTIFICATION>(52);
            RegisterPacket<ClientActionLinkInfo>(53);
            // The auth base type has its own id, 54, separate from the two auth packets that
            // follow it.
            RegisterPacket<CM_AUTH_BASE>(54);
            RegisterPacket<CM_DEVICE_AUTH>(55);
            RegisterPacket<CM_FACEBOOK_AUTH>(56);
            RegisterPacket<SM_VIP_BADGE>(57);
            RegisterPacket<SM_FB_INVITE_RESPONSE>(58);
            RegisterPacket<SM_CONSUME_PUSHNOTIFICATION_KEY>(59);
            RegisterPacket<ClientVersionHolder>(60);
            RegisterPacket<SM_SET_SHUTDOWN_STATE>(61);
            RegisterPacket<GenericPopupButton>(62);
            RegisterPacket<GenericPopupInfo>(63);
            RegisterPacket<SM_DISPLAY_POPUPS>(64);
            // A second block starts at 1001. It holds the two types defined in this file:
            // CM_CHANGE_AVATAR here and SM_CONFIG at 1067.
            RegisterPacket<CM_CHANGE_AVATAR>(1001);
            RegisterPacket<RummyGameConfigPD>(1002);
            RegisterPacket<SM_GAME_STATE>(1003);
            // FriendPacketData sits in this block while its base, FriendDataBasePacketData, is at
            // 13; each type needs its own registration.
            RegisterPacket<FriendPacketData>(1004);
            RegisterPacket<SM_FRIEND_INFO>(1005);
            RegisterPacket<TableSeatPacketData>(1006);
            // The packet type that both of ServiceFriend's new-friend listeners receive.
            RegisterPacket<SM_NEW_FRIEND_DATA>(1007);
            RegisterPacket<GameRequest>(1008);
            RegisterPacket<CM_MATCH_INTO_GAME>(1009);
            RegisterPacket<Card>(1010);
            RegisterPacket<CardGroup>(1011);
            RegisterPacket<Hand>(1012);
            RegisterPacket<CM_CARD_DISCARDED>(1013);
            RegisterPacket<CM_CARD_DRAWN>(1014);
            RegisterPacket<CM_CHANGED_GROUP>(1015);
            RegisterPacket<CM_DECLARED>(1016);
            RegisterPacket<CM_DROP>(1017);
            RegisterPacket<SM_GAMER_DRAWN_CARD>(1018);
            RegisterPacket<SM_CARD_DISCARDED>(1019);
            RegisterPacket<SM_CARD_DRAW_NOT_ALLOWED>(1020);
            RegisterPacket<SM_CARD_NOT_IN_HAND>(1021);
            RegisterPacket<SM_DECLARATION_PHASE>(1022);
            RegisterPacket<PlayerGameResult>(1023);
            RegisterPacket<SM_FULL_GAME_INFO>(1024);
            RegisterPacket<SM_GAME_START>(1026);
            RegisterPacket<SM_GAMER_HAND_RESULT>(1027);
            RegisterPacket<SM_GAMER_HAND>(1028);
            RegisterPacket<SM_INSUFFICIENT_BAL>(1029);
            RegisterPacket<SM_SEND_MY_DRAWN_CARD>(1030);
            RegisterPacket<SM_SEND_GAME_RESULT>(1031);
            RegisterPacket<CM_FIRST_DECLARE>(1033);
            RegisterPacket<SM_SHOW_GAME_RESULT>(1034);
            RegisterPacket<SM_TIMED_OUT>(1035);
            RegisterPacket<SM_TOSS_CARD>(1036);
            RegisterPacket<SM_TURN_START>(1037);
            RegisterPacket<PlayerStatsPacket>(1038);
            RegisterPacket<PublicPlayerInfo>(1039);
            RegisterPacket<SM_PLAYER_INFO>(1040);
            RegisterPacket<SM_STATS_UPDATED>(1041);
            RegisterPacket<CM_PROFILE_REQUEST>(1042);
            RegisterPacket<SM_PROFILE_RESPONSE>(1043);
            RegisterPacket<CM_INVITE_TO_TABLE>(1044);
            RegisterPacket<CM_TABLE_INVITATION_RESPONSE>(1045);
            RegisterPacket<SM_INVITE_TO_TABLE_RESULT>(1046);
            RegisterPacket<SM_INVITED_TO_TABLE>(1047);
            RegisterPacket<SM_TABLE_INVITATION_RESPONSE_RESULT>(1048);
            RegisterPacket<CM_LEAVE_TABLE>(1049);
            RegisterPacket<CM_SEND_PUBLIC_CHAT_MESSAGE>(1050);
            RegisterPacket<SM_NEW_TABLE_SEAT>(1051);
            RegisterPacket<SM_PUBLIC_CHAT_MESSAGE>(1052);
            RegisterPacket<SM_REMOVE_TABLE_SEAT>(1053);
            RegisterPacket<SM_REMOVED_FROM_TABLE_TIMEDOUT>(1054);
            RegisterPacket<SM_TABLE_INFO>(1055);
            RegisterPacket<SM_TABLE_UPDATE_INFO>(1056);
            RegisterPacket<CM_CREATE_PRIVATE_TABLE>(1057);
            RegisterPacket<SM_PLAYER_DROPPED>(1058);
            RegisterPacket<CM_CANCEL_JOIN_GAME>(1060);
            RegisterPacket<SM_JOIN_GAME_FAILED>(1062);
            RegisterPacket<GroupedCard>(1063);
            RegisterPacket<ActiveGamerState>(1064);
            RegisterPacket<SM_DECLARED>(1065);
            RegisterPacket<SM_ALL_GAME_REQUESTS>(1066);
            RegisterPacket<SM_CONFIG>(1067);
            // This is the last and highest id, so new registrations go after it to keep the order.
            RegisterPacket<SM_GAME_START_COUNTDOWN>(1068);
        } 
    }

    /// <summary>
    /// Client packet carrying one int avatar id, and its body is exactly that single int.
    /// </summary>
    public class CM_CHANGE_AVATAR : BranoVex.Network.Packets.Packet
    {
        public System.Int32 avatarId;
    
        public CM_CHANGE_AVATAR()
        {
        }

        /// <summary>
        /// Reads the one field; no length or tag comes before it in this method.
        /// </summary>
        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, IPacketFactory pf)
        {
            avatarId = protocol.ReadInt(buffer); 
        }

        /// <summary>
        /// Writes the same single int, matching the read.
        /// </summary>
        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, avatarId); 
        }

    }

    /// <summary>
    /// Server configuration packet holding invitation and connect rewards, three rummy-mode enable
    /// flags and the minimum chip balance for each mode.
    /// </summary>
    public class SM_CONFIG : BranoVex.Network.Packets.Packet
    {
        public System.Int32 fbFriendInvitationImmediateReward;
        /// <summary>
        /// Play reward for an invited friend, read second.
        /// </summary>
        public System.Int32 fbFriendInvitationPlayReward;
        public System.Int32 fbConnectReward;
        public System.Boolean pointsRummyEnabled;
        /// <summary>
        /// Each enable flag pairs with the minimum-chip field in the same position among the last
        /// three ints: points, pool 101, pool 201.
        /// </summary>
        public System.Boolean pool101RummyEnabled;
        public System.Boolean pool201RummyEnabled;
        /// <summary>
        /// All fields stay at 0 or false in a fresh instance until ReadPacketData runs.
        /// </summary>
        public System.Int32 minChipsForPointRummy;
        public System.Int32 minChipsForPool101Rummy;
        public System.Int32 minChipsForPool201Rummy;
    
        public SM_CONFIG()
        {
        }

        /// <summary>
        /// The body is three ints, then three bools, then three ints, in exactly this field order,
        /// so moving one read shifts every value after it. Example: swapping the first two reads
        /// would load the play reward into the immediate-reward field.
        /// </summary>
        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, IPacketFactory pf)
        {
            fbFriendInvitationImmediateReward = protocol.ReadInt(buffer); 
            fbFriendInvitationPlayReward = protocol.ReadInt(buffer); 
            fbConnectReward = protocol.ReadInt(buffer); 
            pointsRummyEnabled = protocol.ReadBool(buffer); 
            pool101RummyEnabled = protocol.ReadBool(buffer); 
            pool201RummyEnabled = protocol.ReadBool(buffer); 
            minChipsForPointRummy = protocol.ReadInt(buffer); 
            minChipsForPool101Rummy = protocol.ReadInt(buffer); 
            minChipsForPool201Rummy = protocol.ReadInt(buffer); 
        }

        /// <summary>
        /// Mirrors ReadPacketData line for line, so a written config reads back into the same
        /// fields.
        /// </summary>
        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, fbFriendInvitationImmediateReward); 
            protocol.WriteInt(buffer, fbFriendInvitationPlayReward); 
            protocol.WriteInt(buffer, fbConnectReward); 
            protocol.WriteBool(buffer, pointsRummyEnabled); 
            protocol.WriteBool(buffer, pool101RummyEnabled); 
            protocol.WriteBool(buffer, pool201RummyEnabled); 
            protocol.WriteInt(buffer, minChipsForPointRummy); 
            protocol.WriteInt(buffer, minChipsForPool101Rummy); 
            protocol.WriteInt(buffer, minChipsForPool201Rummy); 
        }

    }
}
