/*
 * Declares four calls: handling a packet from a ReadStateObject, running the received-packet task,
 * and registering or unregistering an object's packet listeners.
 */
namespace BranoVex.Network.Packets
{
    public interface PacketReceivedService
    {
        void HandleReceivedPacket(ReadStateObject readStateObject);

        void ExecuteReceivedPacketTask();

        void RegisterPacketListeners(object objectInstance);

        void UnregisterPacketListeners(object objectInstance);
    }
}
