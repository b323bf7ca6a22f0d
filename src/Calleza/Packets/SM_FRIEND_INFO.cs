namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Rummy.GameTable.Model;
    using Rummy.Lobby;

    public class FriendPacketData : FriendDataBasePacketData
    {
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Only forwards to the base reader, so the wire layout of a friend entry is whatever
            // the base class defines.
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            base.WritePacketData(protocol, buffer, pf);
        }
    }

    public class SM_FRIEND_INFO : Packet
    {
        public FriendPacketData[] friendsList;
        public bool firstPacket;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The short count sizes the array; a count of zero skips the loop and goes straight to
            // the flag.
            this.friendsList = new FriendPacketData[buffer.getShort()];
            for (int i = 0; i < this.friendsList.Length; i++)
            {
                int length = protocol.ReadShort(buffer);
                int start = buffer.Position;
                this.friendsList[i] = (FriendPacketData) pf.CreatePacket(buffer, null);
                // Jumps to the entry's end using its stored length, for example start 12 and
                // length 7 gives 19, so the next entry or the flag is read at the right place.
                buffer.position(start + length);
            }
            this.firstPacket = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.friendsList.Length);
            for (int i = 0; i < this.friendsList.Length; i++)
            {
                // Writes the length slot that the reader uses to find the end of each entry; it
                // is filled in once the entry is written.
                int lengthPosition = buffer.Position;
                protocol.WriteShort(buffer, 0);
                int bodyStart = buffer.Position;
                this.friendsList[i].SetPacketId(pf.GetPacketId(this.friendsList[i]));
                this.friendsList[i].WritePacketBody(protocol, buffer, pf);
                int bodyEnd = buffer.Position;
                buffer.position(lengthPosition);
                protocol.WriteShort(buffer, bodyEnd - bodyStart);
                buffer.position(bodyEnd);
            }
            // The flag comes after all entries, matching the reader, which takes it once the loop
            // ends.
            protocol.WriteBool(buffer, this.firstPacket);
        }
    }

    public class SM_NEW_FRIEND_DATA : Packet
    {
        public FriendPacketData friendData;
        public bool supressNotification;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int length = protocol.ReadShort(buffer);
            int start = buffer.Position;
            this.friendData = (FriendPacketData) pf.CreatePacket(buffer, null);
            // Moving to start plus length puts the reader on the notification flag even if the
            // friend body is only partly read.
            buffer.position(start + length);
            this.supressNotification = protocol.ReadBool(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            this.friendData.SetPacketId(pf.GetPacketId(this.friendData));
            this.friendData.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
            protocol.WriteBool(buffer, this.supressNotification);
        }
    }
}
