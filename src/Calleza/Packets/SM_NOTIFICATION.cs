/*
 * Carries a message, a style byte, one nested ClientActionLinkInfo and a title. The link is framed
 * like a list element without a count: a length comes first, then the link's body. The reader
 * jumps past the link by that length before it reads the title.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Notification;

namespace Calleza.Packets
{
    public class SM_NOTIFICATION : Packet
    {
        public string message;
        public NotificationStyle style;
        public ClientActionLinkInfo link;
        public string title;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            message = protocol.ReadString(buffer);
            style = (NotificationStyle)protocol.ReadEnum(buffer, typeof(NotificationStyle));
            int packetLength = protocol.ReadShort(buffer);
            int packetStart = buffer.Position;
            link = (ClientActionLinkInfo)pf.CreatePacket(buffer, null);
            buffer.position(packetStart + packetLength);
            title = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, message);
            // style goes out as a single byte through the cast, and ReadEnum turns it back into a
            // NotificationStyle on read.
            protocol.WriteByte(buffer, (byte)style);
            int lengthPosition = buffer.Position;
            protocol.WriteShort(buffer, 0);
            int bodyStart = buffer.Position;
            // link must not be null: a null link throws NullReferenceException at this call, after
            // message and style are already in the buffer.
            link.SetPacketId(pf.GetPacketId(link));
            link.WritePacketBody(protocol, buffer, pf);
            int bodyEnd = buffer.Position;
            buffer.position(lengthPosition);
            protocol.WriteShort(buffer, bodyEnd - bodyStart);
            buffer.position(bodyEnd);
            protocol.WriteString(buffer, title);
        }
    }
}
