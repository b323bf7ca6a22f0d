/*
 * Defines network message records as fixed binary layouts. Every class derives from Packet and
 * overrides ReadPacketData and WritePacketData, which walk the same fields in the same order
 * through an IProtocol over a shared ByteBuffer. Arrays travel as a 16-bit count followed by their
 * elements. A nested packet travels behind a 16-bit length slot that the writer fills in after the
 * body is known; the reader lets the IPacketFactory build the object and then moves the buffer to
 * the end that length marks. CM_AUTH_BASE holds a block of login fields that the device and
 * Facebook auth messages reuse by calling its methods.
 */
using System;

namespace Calleza.Packets
{
    /// <summary>
    /// Ten-field login block. Read and write walk the fields in the same order. CM_DEVICE_AUTH
    /// sends only this block, and CM_FACEBOOK_AUTH sends its token first and then this block, so
    /// these fields end those records.
    /// </summary>
    public class CM_AUTH_BASE
        : BranoVex.Network.Packets.Packet
    {
        /// <summary>
        /// Written as one byte by casting and read back through ReadEnum, so any value sent must
        /// lie in 0 to 255 to survive the round trip.
        /// </summary>
        public BranoVex.Network.DeviceType deviceType;
        public string deviceId;
        public bool resumingGame;
        public string adKey;
        public int clientVersion;
        public long localTime;
        /// <summary>
        /// Sent through WriteShort. The cast in WritePacketData changes nothing because the field
        /// is already a short.
        /// </summary>
        public short countryCode;
        public string pushNotificationKey;
        public int clientCommonVersion;
        /// <summary>
        /// Like deviceType, this is cast to a byte on write, so values above 255 would lose their
        /// high bits.
        /// </summary>
        public BranoVex.Network.ClientSource source;

        public CM_AUTH_BASE()
        {
        }

        /// <summary>
        /// Each read takes the next bytes at the buffer's current position. Inserting, removing or
        /// reordering a field here without the same change in WritePacketData shifts every field
        /// after it and corrupts the decode.
        /// </summary>
        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.deviceType = (BranoVex.Network.DeviceType) protocol.ReadEnum(buffer, typeof(BranoVex.Network.DeviceType));
            this.deviceId = protocol.ReadString(buffer);
            this.resumingGame = protocol.ReadBool(buffer);
            this.adKey = protocol.ReadString(buffer);
            this.clientVersion = protocol.ReadInt(buffer);
            this.localTime = protocol.ReadLong(buffer);
            this.countryCode = protocol.ReadShort(buffer);
            this.pushNotificationKey = protocol.ReadString(buffer);
            this.clientCommonVersion = protocol.ReadInt(buffer);
            this.source = (BranoVex.Network.ClientSource) protocol.ReadEnum(buffer, typeof(BranoVex.Network.ClientSource));
        }

        /// <summary>
        /// Mirrors ReadPacketData field for field. The two enum fields are written as raw bytes
        /// through casts rather than through an enum-specific writer.
        /// </summary>
        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteByte(buffer, (byte) this.deviceType);
            protocol.WriteString(buffer, this.deviceId);
            protocol.WriteBool(buffer, this.resumingGame);
            protocol.WriteString(buffer, this.adKey);
            protocol.WriteInt(buffer, this.clientVersion);
            protocol.WriteLong(buffer, this.localTime);
            protocol.WriteShort(buffer, (short) this.countryCode);
            protocol.WriteString(buffer, this.pushNotificationKey);
            protocol.WriteInt(buffer, this.clientCommonVersion);
            protocol.WriteByte(buffer, (byte) this.source);
        }
    }
    /// <summary>
    /// Adds no fields of its own, so its wire layout is exactly the CM_AUTH_BASE block. Both
    /// overrides only forward to the base.
    /// </summary>
    public class CM_DEVICE_AUTH
        : CM_AUTH_BASE, BranoVex.Network.PreloadingPacket
    {
        public CM_DEVICE_AUTH()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            base.WritePacketData(protocol, buffer, pf);
        }
    }
    /// <summary>
    /// Standalone four-field layout that does not derive from CM_AUTH_BASE. It shares the first
    /// three fields with the base block, but clientVersion comes right after resumingGame, with no
    /// adKey and nothing after clientVersion.
    /// </summary>
    public class CM_DEVICE_AUTH_OLD
        : BranoVex.Network.Packets.Packet, BranoVex.Network.PreloadingPacket
    {
        public BranoVex.Network.DeviceType deviceType;
        public string deviceId;
        public bool resumingGame;
        public int clientVersion;

        public CM_DEVICE_AUTH_OLD()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The order here (type, id, flag, version) must match the four writes in
            // WritePacketData below.
            this.deviceType = (BranoVex.Network.DeviceType) protocol.ReadEnum(buffer, typeof(BranoVex.Network.DeviceType));
            this.deviceId = protocol.ReadString(buffer);
            this.resumingGame = protocol.ReadBool(buffer);
            this.clientVersion = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The device type is cast to a byte, the same encoding CM_AUTH_BASE uses, so both
            // layouts start with an identical first byte.
            protocol.WriteByte(buffer, (byte) this.deviceType);
            protocol.WriteString(buffer, this.deviceId);
            protocol.WriteBool(buffer, this.resumingGame);
            protocol.WriteInt(buffer, this.clientVersion);
        }
    }
    /// <summary>
    /// Extends the base login block with one string that is placed before all inherited fields on
    /// the wire.
    /// </summary>
    public class CM_FACEBOOK_AUTH
        : CM_AUTH_BASE, BranoVex.Network.PreloadingPacket
    {
        public string fbAuthToken;

        public CM_FACEBOOK_AUTH()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The token is read before the base call because WritePacketData writes it before
            // base.WritePacketData. Swapping either order would make the token absorb the
            // deviceType byte and the fields that follow.
            this.fbAuthToken = protocol.ReadString(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // Token first, then the full CM_AUTH_BASE block. Keep this order in step with
            // ReadPacketData above.
            protocol.WriteString(buffer, this.fbAuthToken);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
    /// <summary>
    /// Standalone five-field layout. Unlike CM_FACEBOOK_AUTH, the token sits between deviceId and
    /// resumingGame here rather than leading the record.
    /// </summary>
    public class CM_FACEBOOK_AUTH_OLD
        : BranoVex.Network.Packets.Packet, BranoVex.Network.PreloadingPacket
    {
        public BranoVex.Network.DeviceType deviceType;
        public string deviceId;
        public string fbAuthToken;
        public bool resumingGame;
        public int clientVersion;

        public CM_FACEBOOK_AUTH_OLD()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.deviceType = (BranoVex.Network.DeviceType) protocol.ReadEnum(buffer, typeof(BranoVex.Network.DeviceType));
            this.deviceId = protocol.ReadString(buffer);
            // The third field is the token. The read order must match the writes at 143 to 145.
            this.fbAuthToken = protocol.ReadString(buffer);
            this.resumingGame = protocol.ReadBool(buffer);
            this.clientVersion = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteByte(buffer, (byte) this.deviceType);
            protocol.WriteString(buffer, this.deviceId);
            protocol.WriteString(buffer, this.fbAuthToken);
            protocol.WriteBool(buffer, this.resumingGame);
            protocol.WriteInt(buffer, this.clientVersion);
        }
    }
    /// <summary>
    /// A single enum value, written as one byte and read back through ReadEnum.
    /// </summary>
    public class SM_AUTH_RESPONSE
        : BranoVex.Network.Packets.Packet
    {
        public BranoVex.Auth.AuthResponse authResponse;

        public SM_AUTH_RESPONSE()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.authResponse = (BranoVex.Auth.AuthResponse) protocol.ReadEnum(buffer, typeof(BranoVex.Auth.AuthResponse));
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The cast keeps only the low byte, so response codes above 255 cannot be sent in this
            // layout.
            protocol.WriteByte(buffer, (byte) this.authResponse);
        }
    }
    /// <summary>
    /// One 32-bit integer and nothing else.
    /// </summary>
    public class SM_CLIENT_UPDATE_REWARD
        : BranoVex.Network.Packets.Packet
    {
        public int reward;

        public SM_CLIENT_UPDATE_REWARD()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.reward = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.reward);
        }
    }
    /// <summary>
    /// An enum type byte followed by a counted list of strings. GenericPopupButton embeds it as a
    /// length-framed nested packet.
    /// </summary>
    public class ClientActionLinkInfo
        : BranoVex.Network.Packets.Packet
    {
        public BranoVex.ClientActions.ClientActionLinkType type;
        public string[] parameters;

        public ClientActionLinkInfo()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.type = (BranoVex.ClientActions.ClientActionLinkType) protocol.ReadEnum(buffer, typeof(BranoVex.ClientActions.ClientActionLinkType));
            // The count is a 16-bit value taken straight from the buffer. A count of zero gives an
            // empty array and skips the loop; a negative count makes the array allocation throw.
            this.parameters = new String[(int) buffer.getShort()];
            for (int i = 0; i < this.parameters.Length; ++i) {
                // Strings are read one after another with no per-item framing, so each ReadString
                // must consume exactly what WriteString produced.
                this.parameters[i] = protocol.ReadString(buffer);
            }
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteByte(buffer, (byte) this.type);
            // The length is sent as a short, so the array must hold at most 32767 strings. In the
            // default unchecked context, a length of 32768 would wrap to -32768. A null array
            // throws here.
            protocol.WriteShort(buffer, (short) this.parameters.Length);
            for (int i = 0; i < this.parameters.Length; ++i) {
                protocol.WriteString(buffer, this.parameters[i]);
            }
        }
    }
    /// <summary>
    /// One 32-bit amount.
    /// </summary>
    public class CM_EXCHANGE_CURRENCY
        : BranoVex.Network.Packets.Packet
    {
        public int amount;

        public CM_EXCHANGE_CURRENCY()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.amount = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.amount);
        }
    }
    /// <summary>
    /// Three integer bonuses followed by a counted array of DayConfigPacketData. Each element is
    /// framed by its own length slot, and SM_DAILY_REWARD nests this whole record the same way.
    /// </summary>
    public class DailyRewardConfigPacketData
        : BranoVex.Network.Packets.Packet
    {
        public int baseDailyBonus;
        public int fbFanpageLikeBonus;
        public int fbConnectBonus;
        public DayConfigPacketData[] daysBonus;

        public DailyRewardConfigPacketData()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.baseDailyBonus = protocol.ReadInt(buffer);
            this.fbFanpageLikeBonus = protocol.ReadInt(buffer);
            this.fbConnectBonus = protocol.ReadInt(buffer);
            // The element count comes from the buffer as a 16-bit value. Zero gives an empty
            // array, and each remaining element is read behind its own length prefix.
            this.daysBonus = new DayConfigPacketData[(int) buffer.getShort()];
            for (int i = 0; i < this.daysBonus.Length; ++i) {
                // The length the writer back-patched is read first, then the body's start position
                // is noted so the reader can jump past it afterwards.
                int packetLength = protocol.ReadShort(buffer);
                int packetOffset = buffer.Position;
                // The factory builds the element from the buffer. The cast throws
                // InvalidCastException if the factory returns an object of another class.
                this.daysBonus[i] = (DayConfigPacketData) pf.CreatePacket(buffer, null);
                // The jump uses the recorded length rather than whatever the element's reader
                // consumed. For example, with packetOffset 40 and packetLength 8, the next element
                // is read at 48 even if the nested reader stopped short.
                buffer.position(packetOffset + packetLength);
            }
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.baseDailyBonus);
            protocol.WriteInt(buffer, this.fbFanpageLikeBonus);
            protocol.WriteInt(buffer, this.fbConnectBonus);
            // At most 32767 entries fit in this short count, and a null array throws on Length.
            protocol.WriteShort(buffer, (short) this.daysBonus.Length);
            for (int i = 0; i < this.daysBonus.Length; ++i) {
                // The slot position is saved so the real length can be written back once the body
                // is done.
                int lengthPosition = buffer.Position;
                // A zero is a placeholder that reserves the slot's bytes. It is overwritten at
                // 274.
                protocol.WriteShort(buffer, 0);
                int packetOffset = buffer.Position;
                // The factory's id for this element is stamped onto it before WritePacketBody
                // runs. A null entry in daysBonus throws here.
                this.daysBonus[i].SetPacketId(pf.GetPacketId(this.daysBonus[i]));
                // Writes the element's body into the same buffer right after the slot, nesting
                // inside this packet's output.
                this.daysBonus[i].WritePacketBody(protocol, buffer, pf);
                int packetEnd = buffer.Position;
                buffer.position(lengthPosition);
                // The back-patched value is the body's byte span. If packetOffset is 12 and
                // packetEnd is 30, 18 goes into the slot. A body longer than 32767 bytes would not
                // fit this short.
                protocol.WriteShort(buffer, (short) (packetEnd - packetOffset));
                // The position is restored to the end of the body so the next slot, or the next
                // outer field, is written after it and does not overwrite it.
                buffer.position(packetEnd);
            }
        }
    }
    /// <summary>
    /// Two integers per entry. It is only ever seen here inside DailyRewardConfigPacketData's
    /// framed array.
    /// </summary>
    public class DayConfigPacketData
        : BranoVex.Network.Packets.Packet
    {
        public int day;
        public int bonus;

        public DayConfigPacketData()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.day = protocol.ReadInt(buffer);
            this.bonus = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.day);
            protocol.WriteInt(buffer, this.bonus);
        }
    }
    /// <summary>
    /// A length-framed DailyRewardConfigPacketData followed by two scalar fields. Because of the
    /// framing, the scalars are found by the recorded length, not by how much the nested reader
    /// consumed.
    /// </summary>
    public class SM_DAILY_REWARD
        : BranoVex.Network.Packets.Packet
    {
        public DailyRewardConfigPacketData config;
        public int consecutiveLoginDays;
        public long rewardChipsAmount;

        public SM_DAILY_REWARD()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The first two bytes give the config body's length, which is needed to find where
            // consecutiveLoginDays begins.
            int packetLength = protocol.ReadShort(buffer);
            int packetOffset = buffer.Position;
            this.config = (DailyRewardConfigPacketData) pf.CreatePacket(buffer, null);
            // Repositioning here guarantees the trailing int and long are read from just past the
            // config body, even when that body itself holds framed elements.
            buffer.position(packetOffset + packetLength);
            this.consecutiveLoginDays = protocol.ReadInt(buffer);
            this.rewardChipsAmount = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The length slot goes before the config body. It is written first so the field order
            // matches ReadPacketData, where the length precedes the nested packet. A null config
            // throws when its packet id is set.
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int packetOffset = buffer.Position;
            this.config.SetPacketId(pf.GetPacketId(this.config));
            this.config.WritePacketBody(protocol, buffer, pf);
            int packetEnd = buffer.Position;
            // The writer goes back to the slot to fill in the config's real byte span and then
            // returns to packetEnd at 335.
            buffer.position(lengthPosition);
            protocol.WriteShort(buffer, (short) (packetEnd - packetOffset));
            buffer.position(packetEnd);
            // These two fields follow the nested body, matching the read order at 318 and 319.
            protocol.WriteInt(buffer, this.consecutiveLoginDays);
            protocol.WriteLong(buffer, this.rewardChipsAmount);
        }
    }
    /// <summary>
    /// A counted list of 64-bit ids with no per-item framing.
    /// </summary>
    public class CM_FB_INVITES_REQUEST
        : BranoVex.Network.Packets.Packet
    {
        public long[] invitedFbFriendIds;

        public CM_FB_INVITES_REQUEST()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The count is a 16-bit value from the buffer. An empty list reads as zero and loops
            // nothing; a negative value makes the allocation throw.
            this.invitedFbFriendIds = new long[(int) buffer.getShort()];
            for (int i = 0; i < this.invitedFbFriendIds.Length; ++i) {
                this.invitedFbFriendIds[i] = protocol.ReadLong(buffer);
            }
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The count must fit a short. The array must not be null, since its Length is read
            // first.
            protocol.WriteShort(buffer, (short) this.invitedFbFriendIds.Length);
            for (int i = 0; i < this.invitedFbFriendIds.Length; ++i) {
                protocol.WriteLong(buffer, this.invitedFbFriendIds[i]);
            }
        }
    }
    /// <summary>
    /// One 32-bit reward value.
    /// </summary>
    public class SM_FB_INVITE_RESPONSE
        : BranoVex.Network.Packets.Packet
    {
        public int chipsReward;

        public SM_FB_INVITE_RESPONSE()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.chipsReward = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.chipsReward);
        }
    }
    /// <summary>
    /// A string, a long and an int, in that order on both the read and write side.
    /// </summary>
    public class SM_REWARD_FOR_INVITED_FRIEND
        : BranoVex.Network.Packets.Packet
    {
        public string name;
        public long facebookId;
        public int reward;

        public SM_REWARD_FOR_INVITED_FRIEND()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.name = protocol.ReadString(buffer);
            this.facebookId = protocol.ReadLong(buffer);
            this.reward = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteString(buffer, this.name);
            protocol.WriteLong(buffer, this.facebookId);
            protocol.WriteInt(buffer, this.reward);
        }
    }
    /// <summary>
    /// One 32-bit reward value.
    /// </summary>
    public class SM_CONNECT_TO_FACEBOOK_REWARD
        : BranoVex.Network.Packets.Packet
    {
        public int reward;

        public SM_CONNECT_TO_FACEBOOK_REWARD()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.reward = protocol.ReadInt(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.reward);
        }
    }
    /// <summary>
    /// An id followed by a boolean flag. Reading the flag before the id would misalign both fields.
    /// </summary>
    public class CM_FRIEND_INVITATION_RESPONSE
        : BranoVex.Network.Packets.Packet
    {
        public long inviterId;
        public bool accept;

        public CM_FRIEND_INVITATION_RESPONSE()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.inviterId = protocol.ReadLong(buffer);
            this.accept = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.inviterId);
            protocol.WriteBool(buffer, this.accept);
        }
    }
    /// <summary>
    /// A single 64-bit id.
    /// </summary>
    public class CM_REMOVE_FRIEND
        : BranoVex.Network.Packets.Packet
    {
        public long friendId;

        public CM_REMOVE_FRIEND()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.friendId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.friendId);
        }
    }
    /// <summary>
    /// A single 64-bit id.
    /// </summary>
    public class CM_SEND_FRIEND_INVITATION
        : BranoVex.Network.Packets.Packet
    {
        public long invitedId;

        public CM_SEND_FRIEND_INVITATION()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.invitedId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.invitedId);
        }
    }
    /// <summary>
    /// Four fields describing one friend entry. SM_FRIEND_INVITATION and SM_FRIEND_PENDING_REQUESTS
    /// carry it as a length-framed nested packet rather than inline fields.
    /// </summary>
    public class FriendDataBasePacketData
        : BranoVex.Network.Packets.Packet
    {
        public long id;
        public long facebookId;
        public string displayName;
        public bool online;

        public FriendDataBasePacketData()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.id = protocol.ReadLong(buffer);
            this.facebookId = protocol.ReadLong(buffer);
            this.displayName = protocol.ReadString(buffer);
            this.online = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.id);
            protocol.WriteLong(buffer, this.facebookId);
            protocol.WriteString(buffer, this.displayName);
            protocol.WriteBool(buffer, this.online);
        }
    }
    /// <summary>
    /// Wraps exactly one FriendDataBasePacketData inside a length slot and has no other fields.
    /// </summary>
    public class SM_FRIEND_INVITATION
        : BranoVex.Network.Packets.Packet
    {
        public FriendDataBasePacketData inviterData;

        public SM_FRIEND_INVITATION()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The slot's value comes first, then the body start is recorded, the same framing the
            // writer produces at 535 to 543.
            int packetLength = protocol.ReadShort(buffer);
            int packetOffset = buffer.Position;
            // The cast requires the factory to produce a FriendDataBasePacketData, or it throws.
            this.inviterData = (FriendDataBasePacketData) pf.CreatePacket(buffer, null);
            // Jumps to the recorded end of the nested body, so any bytes the nested reader left
            // unread are skipped.
            buffer.position(packetOffset + packetLength);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The slot's position is remembered before the placeholder is written.
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            // A null inviterData throws here, before anything but the placeholder has been
            // written.
            this.inviterData.SetPacketId(pf.GetPacketId(this.inviterData));
            this.inviterData.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            // The length is the span from bodyStart to bodyEnd. For example, with bodyStart 2 and
            // bodyEnd 40, 38 is stored.
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
        }
    }
    /// <summary>
    /// Two ids and a name, flat with no nesting.
    /// </summary>
    public class SM_FRIEND_INVITATION_DENIED
        : BranoVex.Network.Packets.Packet
    {
        public long playerId;
        public long fbId;
        public string displayName;

        public SM_FRIEND_INVITATION_DENIED()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.playerId = protocol.ReadLong(buffer);
            this.fbId = protocol.ReadLong(buffer);
            this.displayName = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.playerId);
            protocol.WriteLong(buffer, this.fbId);
            protocol.WriteString(buffer, this.displayName);
        }
    }
    /// <summary>
    /// A single 64-bit id.
    /// </summary>
    public class SM_FRIEND_LOGGED_IN
        : BranoVex.Network.Packets.Packet
    {
        public long friendId;

        public SM_FRIEND_LOGGED_IN()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.friendId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.friendId);
        }
    }
    /// <summary>
    /// A single 64-bit id, with the same layout as SM_FRIEND_LOGGED_IN.
    /// </summary>
    public class SM_FRIEND_LOGGED_OUT
        : BranoVex.Network.Packets.Packet
    {
        public long friendId;

        public SM_FRIEND_LOGGED_OUT()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.friendId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.friendId);
        }
    }
    /// <summary>
    /// A counted array of FriendDataBasePacketData, each element framed by its own length slot.
    /// </summary>
    public class SM_FRIEND_PENDING_REQUESTS
        : BranoVex.Network.Packets.Packet
    {
        public FriendDataBasePacketData[] pendingRequests;

        public SM_FRIEND_PENDING_REQUESTS()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // A zero count yields an empty array, and a negative one makes the allocation throw.
            this.pendingRequests = new FriendDataBasePacketData[(int) buffer.getShort()];
            for (int i = 0; i < this.pendingRequests.Length; ++i) {
                int packetLength = protocol.ReadShort(buffer);
                int packetOffset = buffer.Position;
                this.pendingRequests[i] = (FriendDataBasePacketData) pf.CreatePacket(buffer, null);
                // Each element's recorded end becomes the next element's start, so one over-long
                // or short body cannot shift the ones after it.
                buffer.position(packetOffset + packetLength);
            }
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The array length goes out as a short before any element, so a null array throws
            // before output begins.
            protocol.WriteShort(buffer, (short) this.pendingRequests.Length);
            for (int i = 0; i < this.pendingRequests.Length; ++i) {
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                // Each element gets its factory id stamped just before its own body is written. A
                // null element throws here.
                this.pendingRequests[i].SetPacketId(pf.GetPacketId(this.pendingRequests[i]));
                this.pendingRequests[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                // The back-patch happens once per element, so each slot holds only its own
                // element's byte span.
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
    public class SM_REMOVE_FRIEND
        : BranoVex.Network.Packets.Packet
    {
        public long removedFriendId;

        public SM_REMOVE_FRIEND()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.removedFriendId = protocol.ReadLong(buffer);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.removedFriendId);
        }
    }
    /// <summary>
    /// Layout is four floats, a string, two colour ints and, last, a length-framed
    /// ClientActionLinkInfo.
    /// </summary>
    public class GenericPopupButton
        : BranoVex.Network.Packets.Packet
    {
        public float width;
        public float height;
        public float offsetX;
        public float offsetY;
        public string text;
        public int textColor;
        public int backgroundColor;
        public ClientActionLinkInfo link;

        public GenericPopupButton()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.width = protocol.ReadFloat(buffer);
            this.height = protocol.ReadFloat(buffer);
            this.offsetX = protocol.ReadFloat(buffer);
            this.offsetY = protocol.ReadFloat(buffer);
            this.text = protocol.ReadString(buffer);
            this.textColor = protocol.ReadInt(buffer);
            this.backgroundColor = protocol.ReadInt(buffer);
            // The link's length slot follows the seven flat fields directly.
            int packetLength = protocol.ReadShort(buffer);
            int packetOffset = buffer.Position;
            // The factory must build a ClientActionLinkInfo here, or the cast throws.
            this.link = (ClientActionLinkInfo) pf.CreatePacket(buffer, null);
            // Moves to the link's recorded end, which is also the end of this button's fields.
            buffer.position(packetOffset + packetLength);
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteFloat(buffer, this.width);
            protocol.WriteFloat(buffer, this.height);
            protocol.WriteFloat(buffer, this.offsetX);
            protocol.WriteFloat(buffer, this.offsetY);
            protocol.WriteString(buffer, this.text);
            protocol.WriteInt(buffer, this.textColor);
            protocol.WriteInt(buffer, this.backgroundColor);
            // The slot for the nested link is reserved only after the flat fields, matching the
            // read order.
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            // A null link throws here, after the flat fields have already been written to the
            // buffer.
            this.link.SetPacketId(pf.GetPacketId(this.link));
            this.link.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            // This span includes the link's type byte, its string count and all its strings.
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
        }
    }
    /// <summary>
    /// An id, a delay, an image string and a counted array of GenericPopupButton, each button
    /// framed by its own length slot.
    /// </summary>
    public class GenericPopupInfo
        : BranoVex.Network.Packets.Packet
    {
        public long id;
        public int delayInHours;
        public string image;
        public GenericPopupButton[] buttons;

        public GenericPopupInfo()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            this.id = protocol.ReadLong(buffer);
            this.delayInHours = protocol.ReadInt(buffer);
            this.image = protocol.ReadString(buffer);
            // The button count is read before any button. A negative value makes the allocation
            // throw.
            this.buttons = new GenericPopupButton[(int) buffer.getShort()];
            for (int i = 0; i < this.buttons.Length; ++i) {
                int packetLength = protocol.ReadShort(buffer);
                int packetOffset = buffer.Position;
                this.buttons[i] = (GenericPopupButton) pf.CreatePacket(buffer, null);
                // Each button's own recorded end is honoured, so a button whose link carries extra
                // bytes does not shift the next button.
                buffer.position(packetOffset + packetLength);
            }
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.id);
            protocol.WriteInt(buffer, this.delayInHours);
            protocol.WriteString(buffer, this.image);
            // The button count is sent as a short. A null buttons array throws here.
            protocol.WriteShort(buffer, (short) this.buttons.Length);
            for (int i = 0; i < this.buttons.Length; ++i) {
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                // A null button throws here, after its placeholder slot has already been written.
                this.buttons[i].SetPacketId(pf.GetPacketId(this.buttons[i]));
                this.buttons[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                // This span covers the button's flat fields plus its nested link slot and body,
                // since the inner write has already finished its own back-patch.
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
    /// <summary>
    /// The outermost of three nesting levels: popups contain buttons, and buttons contain a link.
    /// Every level has its own length slot.
    /// </summary>
    public class SM_DISPLAY_POPUPS
        : BranoVex.Network.Packets.Packet
    {
        public GenericPopupInfo[] popups;

        public SM_DISPLAY_POPUPS()
        {
        }

        protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The popup count comes from the buffer as a 16-bit value. Zero yields an empty list.
            this.popups = new GenericPopupInfo[(int) buffer.getShort()];
            for (int i = 0; i < this.popups.Length; ++i) {
                int packetLength = protocol.ReadShort(buffer);
                int packetOffset = buffer.Position;
                // The factory must return a GenericPopupInfo here, or the cast throws. Its reader
                // in turn reads the framed buttons.
                this.popups[i] = (GenericPopupInfo) pf.CreatePacket(buffer, null);
                // Jumps to the popup's recorded end. That end was computed after all of the
                // popup's button and link slots were filled.
                buffer.position(packetOffset + packetLength);
            }
        }

        protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
            // The popup count must fit a short, and a null popups array throws.
            protocol.WriteShort(buffer, (short) this.popups.Length);
            for (int i = 0; i < this.popups.Length; ++i) {
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                this.popups[i].SetPacketId(pf.GetPacketId(this.popups[i]));
                // This call writes and back-patches every button slot and link slot inside the
                // popup before it returns.
                this.popups[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                // The outer length counts the inner slots too. For example, a popup with two
                // buttons includes both buttons' length slots in its span.
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
        }
    }
}
