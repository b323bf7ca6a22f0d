using System;
using System.Collections.Generic;
using BranoVex.Network.Buffer;
using BranoVex.Network.Crypto;
using UnityEngine;

namespace BranoVex.Network.Packets
{
    /// <summary>
    /// Maps packet ids to packet types both ways. Reading and writing go through Protocol, which
    /// the connection uses too, so both agree on the id width and field encoding.
    /// </summary>
    public class APacketFactory : IPacketFactory
    {
        protected readonly IDictionary<PacketId, Type> packetsTypeMap = new Dictionary<PacketId, Type>();
        readonly IDictionary<Type, PacketId> packetIdsMap = new Dictionary<Type, PacketId>();

        public IProtocol Protocol { get; protected set; }

        public APacketFactory()
        {
            // Ids run up to 1068, so they do not fit in one byte.
            Protocol = new Protocol(PacketIdType.SHORT);
        }

        public void RegisterPacket<T>(int id) where T : Packet
        {
            PacketId packetId = new PacketId(id);
            packetsTypeMap[packetId] = typeof(T);
            packetIdsMap[typeof(T)] = packetId;
        }

        /// <summary>
        /// Reads the id, then the fields of the registered packet. The caller has already
        /// decrypted the buffer, so cryptContext is not applied again. An unknown id gives null.
        /// </summary>
        public Packet CreatePacket(ByteBuffer readBuffer, CryptContext cryptContext = null)
        {
            PacketId packetId = new PacketId(Protocol.ReadPacketId(readBuffer));
            Type packetType;
            if (!packetsTypeMap.TryGetValue(packetId, out packetType))
            {
                Debug.LogError("Received unregistered " + packetId);
                return null;
            }

            Packet packet = (Packet)Activator.CreateInstance(packetType);
            packet.SetPacketId(packetId);
            packet.ReadPacket(Protocol, readBuffer, this);
            return packet;
        }

        public PacketId GetPacketId(Packet packet)
        {
            return packetIdsMap[packet.GetType()];
        }
    }
}
