using BranoVex.Network.Packets;
using Calleza.Packets;

namespace Rummy.Tests.Shop
{
    /// <summary>
    /// The client's own packet dispatch (DefaultPacketReceivedService): the [PacketListener] methods of
    /// the objects given are called with a packet as if it had come from the server.
    /// </summary>
    public class Deliver : DefaultPacketReceivedService
    {
        public Deliver(params object[] listeners) : base(null, null, null)
        {
            foreach (object listener in listeners)
            {
                RegisterPacketListeners(listener);
            }
        }

        public void Packet(Packet packet)
        {
            ExecutePacket(packet);
        }
    }
}
