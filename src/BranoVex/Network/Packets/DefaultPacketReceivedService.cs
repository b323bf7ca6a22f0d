/*
 * Queues built packets and runs them later from the update loop, with one queue shared by the
 * enqueueing, clearing and draining paths under a lock. Listeners are found by reflection on
 * methods marked PacketListener. A disconnect discards queued packets except those of
 * PacketForceHandledAfterDC, and in the editor an optional lag setting delays each packet. Batched
 * packets are unpacked so their sub-packets reach ExecutePacket one by one.
 */
using System;
using System.Collections.Generic;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Config;
using UnityEngine;
using System.Reflection;

namespace BranoVex.Network.Packets
{
    public class DefaultPacketReceivedService : APacketReceivedService, InitializeDependency
    {
        private const int MIN_LAG_MS = 1000;
        private const int MAX_LAG_MS = 4000;

        readonly BranoVexConfig config;
        readonly UnityTaskManager taskManager;

        private readonly Queue<Packet> receivedPacketsQueue = new Queue<Packet>();

        private bool isExecutionPaused;

        [Inject]
        public DefaultPacketReceivedService(IPacketFactory packetFactory, BranoVexConfig config, UnityTaskManager taskManager) : base(packetFactory)
        {
            this.config = config;
            this.taskManager = taskManager;
        }

        public void Initialize()
        {
            // The injected connection field is not yet set during the constructor, so the hook is
            // attached here.
            connection.OnDisconnectedEvent += ClearReceivedPacketsQueue;
        }

        public override void RegisterPacketListeners(object objectInstance)
        {
            Type type = objectInstance.GetType();
            // Public and non-public instance methods are scanned and the attribute lookup includes
            // inherited attributes; private methods declared on a base class are not returned by
            // GetMethods.
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
            MethodInfo[] methods = type.GetMethods(flags);
            foreach (MethodInfo method in methods)
            {
                if (Attribute.GetCustomAttribute(method, typeof(PacketListener), true) != null)
                {
                    RegisterPacketListenerMethod(objectInstance, method, type);
                }
            }
        }

        protected override void HandleIncomingPacket(Packet packet)
        {
            lock (receivedPacketsQueue)
            {
                receivedPacketsQueue.Enqueue(packet);
            }
        }

        // Usually we don't want to process packets after disconnecting from the server.
        // Only packets that must be handled even after a disconnect are kept.
        private void ClearReceivedPacketsQueue()
        {
            lock (receivedPacketsQueue)
            {
                List<Packet> toKeep = new List<Packet>();
                while (receivedPacketsQueue.Count > 0)
                {
                    Packet packet = receivedPacketsQueue.Dequeue();
                    if (packet is PacketForceHandledAfterDC)
                    {
                        toKeep.Add(packet);
                    }
                }
                // Re-enqueueing the kept packets preserves their original order.
                foreach (Packet packet in toKeep)
                {
                    receivedPacketsQueue.Enqueue(packet);
                }
            }
        }

        public override void ExecuteReceivedPacketTask()
        {
            if (!isExecutionPaused)
            {
                ExecuteReceivedPackets();
            }
        }

        private void ExecuteReceivedPackets()
        {
            // Stops as soon as execution is paused, leaving the rest of the queue for a later
            // update.
            while (receivedPacketsQueue.Count > 0 && !isExecutionPaused)
            {
                Packet packet;
                lock (receivedPacketsQueue)
                {
                    packet = receivedPacketsQueue.Dequeue();
                }

                // With emulated lag, one packet is dequeued and execution paused; the task runs it
                // after a random 1000 to 3999 ms (Range excludes the int maximum) and then
                // unpauses, so packets keep their order and each waits its own delay.
                if (Application.isEditor && config.NetworkConfig.EmulateLag)
                {
                    // suspend execution until a deferred execution happens
                    isExecutionPaused = true;
                    taskManager.AddTask(() =>
                    {
                        BeginPacketExecution(packet);
                        isExecutionPaused = false;
                    }, UnityEngine.Random.Range(MIN_LAG_MS, MAX_LAG_MS));
                }
                else
                {
                    BeginPacketExecution(packet);
                }
            }
        }

        private void BeginPacketExecution(Packet packet)
        {
            // A batched packet is not passed on itself, so listeners receive only its sub-packets,
            // in list order.
            SM_BATCHED_PACKET batchedPacket = packet as SM_BATCHED_PACKET;
            if (batchedPacket == null)
            {
                ExecutePacket(packet);
            }
            else
            {
                foreach (Packet subPacket in batchedPacket.packets)
                {
                    ExecutePacket(subPacket);
                }
            }
        }
    }
}
