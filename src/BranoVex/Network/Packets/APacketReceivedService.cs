/*
 * Turns the raw byte stream of a connection into packets and hands each one to listener methods
 * registered by their parameter type. HandleReceivedPacket splits the buffer into length-prefixed
 * frames, decrypts each frame with the connection's CryptContext and builds a packet through the
 * IPacketFactory. Subclasses decide in HandleIncomingPacket what happens to a built packet and
 * drain their pending work in ExecuteReceivedPacketTask, which OnUpdate calls on every Unity
 * update. ExecutePacket delivers a packet through the packetListeners map that
 * RegisterPacketListenerMethod fills and UnregisterPacketListeners prunes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using UnityEngine;
using BranoVex.Network.Buffer;

namespace BranoVex.Network.Packets
{
    public abstract class APacketReceivedService : PacketReceivedService
    {
        /// <summary>
        /// Pairs a listener object with one of its methods; the instance stays visible so listeners
        /// can be removed by object identity.
        /// </summary>
        protected class PacketListenerMethod
        {
            internal readonly object PacketListenerInstance;
            readonly MethodInfo packetListenerMethod;

            public PacketListenerMethod(object packetListenerInstance, MethodInfo packetListenerMethod)
            {
                this.PacketListenerInstance = packetListenerInstance;
                this.packetListenerMethod = packetListenerMethod;
            }

            internal void Invoke(params object[] parameters)
            {
                packetListenerMethod.Invoke(PacketListenerInstance, parameters);
            }
        }

        /// <summary>
        /// ParsePacket reads CryptContext from this field, so it must be injected before any data
        /// arrives.
        /// </summary>
        [Inject]
        protected Connection connection;

        protected IPacketFactory packetFactory;

        protected readonly Dictionary<Type, List<PacketListenerMethod>> packetListeners = new Dictionary<Type, List<PacketListenerMethod>>();
        protected int methodHandlersCount;

        protected APacketReceivedService(IPacketFactory packetFactory)
        {
            this.packetFactory = packetFactory;
        }

        abstract protected void HandleIncomingPacket(Packet packet);

        [EventListener]
        protected void OnUpdate(UnityUpdateEvent updateEvent)
        {
            ExecuteReceivedPacketTask();
        }

        public abstract void ExecuteReceivedPacketTask();

        public void HandleReceivedPacket(ReadStateObject readStateObject)
        {
            ByteBuffer readBuffer = readStateObject.ReadBuffer;

            // Each frame starts with a 2-byte size that counts itself, so a size of 10 means an
            // 8-byte body. In the Continue state the size was already read, and only the body
            // length is checked again.
            if (readStateObject.ReadState == ReadState.Start)
            {
                if (readBuffer.remaining() < 2) return;
                int packetSize = readBuffer.getShort();
                readStateObject.ReadingPacketSize = packetSize - 2;
            }
            // Too few bytes for the whole body: the stored size is kept and the check is repeated
            // on the next call.
            if (readBuffer.remaining() < readStateObject.ReadingPacketSize)
            {
                readStateObject.ReadState = ReadState.Continue;
            }
            else
            {
                ParsePacket(readBuffer, readStateObject.ReadingPacketSize);
                CleanupBuffer(readBuffer);
                readStateObject.ReadState = ReadState.Start;

                if (readBuffer.hasRemaining())
                {
                    HandleReceivedPacket(readStateObject);
                }
            }
        }

        /// <summary>
        /// Works on a slice limited to packetSize, so decryption and the factory see only this
        /// frame. A factory that leaves bytes unread is logged, but the packet is still handled,
        /// and the outer position moves by packetSize however much was read.
        /// </summary>
        private void ParsePacket(ByteBuffer readBuffer, int packetSize)
        {
            ByteBuffer sliceBuffer = (ByteBuffer)readBuffer.slice().limit(packetSize);
            connection.CryptContext.decrypt(sliceBuffer);
            Packet packet = packetFactory.CreatePacket(sliceBuffer, connection.CryptContext);
            if (sliceBuffer.hasRemaining())
            {
                Debug.LogError("Packet not fully read!: " + sliceBuffer);
            }

            HandleIncomingPacket(packet);
            readBuffer.position(readBuffer.Position + packetSize);
        }

        void CleanupBuffer(ByteBuffer readBuffer)
        {
            if (readBuffer.hasRemaining())
            {
                // Bytes of a following frame are kept; otherwise the buffer is cleared and its
                // limit set to 0, the empty state a new ReadStateObject starts in.
                readBuffer.compactForReading();
            }
            else
            {
                readBuffer.clear();
                readBuffer.limit(0);
            }
        }

        /// <summary>
        /// Only methods with exactly one parameter are registered, under that parameter's type;
        /// registering the same instance twice adds it twice.
        /// </summary>
        protected void RegisterPacketListenerMethod(object packetHandlerInstance, MethodInfo method, Type type)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                Type packetType = parameters[0].ParameterType;
                List<PacketListenerMethod> methodHandlers;
                if (packetListeners.ContainsKey(packetType))
                {
                    methodHandlers = packetListeners[packetType];
                }
                else
                {
                    methodHandlers = packetListeners[packetType] = new List<PacketListenerMethod>();
                }

                methodHandlers.Add(new PacketListenerMethod(packetHandlerInstance, method));
                methodHandlersCount++;
            }
            else
            {
                Debug.LogError(string.Format("PacketListener Method: {0}#{1} Does not have 1 parameter!", type.FullName, method.Name));
            }
        }

        public abstract void RegisterPacketListeners(object objectInstance);

        public void UnregisterPacketListeners(object objectInstance)
        {
            foreach (List<PacketListenerMethod> methodHandlers in packetListeners.Values)
            {
                methodHandlers.RemoveAll(p => p.PacketListenerInstance == objectInstance);
            }
        }

        /// <summary>
        /// Walks from the packet's own type up through its base types, so a listener taking a base
        /// class such as Packet receives every subclass too. The list is copied with ToArray so
        /// listeners may register or unregister while being invoked, and an exception in one
        /// listener is logged without stopping the others. The missing-handler warning is given
        /// only for the packet's own type.
        /// </summary>
        protected void ExecutePacket(Packet packet)
        {
            if (packet == null) return;
            Type packetType = packet.GetType();
            while (packetType != null)
            {
                if (packetListeners.ContainsKey(packetType))
                {
                    List<PacketListenerMethod> methodHandlers = packetListeners[packetType];
                    foreach (PacketListenerMethod methodHandler in methodHandlers.ToArray())
                    {
                        try
                        {
                            methodHandler.Invoke(packet);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("An error occured executing packet: " + packetType.FullName + " exception : " + e);
                        }
                    }

                    Debug.Log(string.Format("Executed packet: {0} to {1} packet listeners. Listening for type {2}", packet.GetType().FullName, methodHandlers.Count, packetType.FullName));
                }
                else if (packetType == packet.GetType())
                {
                    Debug.LogWarning(string.Format("Recieved Packet {0} which has no packet handlers?!", packet.GetType().FullName));
                }
                packetType = packetType.BaseType;
            }
        }
    }
}
