/*
 * Answers each PING with a PONG and disconnects if no further PING arrives within the tolerance.
 */
using System;
using CmnTools.Suice;
using BranoVex.Network.Packets;
using Calleza.Packets;
using UnityEngine;

namespace BranoVex.Network
{
    public class PingPongService
    {
        private const long PING_INTERVAL_TOLERANCE = 45 * 1000;

        private readonly Connection connection;
        private readonly UnityTaskManager taskManager;
        private DateTime lastPingTime;

        [Inject]
        public PingPongService(Connection connection, UnityTaskManager taskManager)
        {
            this.connection = connection;
            this.taskManager = taskManager;
        }

        [PacketListener]
        private void OnReceivedPing(PING packet)
        {
            RecordLastPingTime();
            connection.SendPacket(new PONG());
        }

        /// <summary>
        /// Each ping schedules its own check holding its own time; a later ping overwrites
        /// lastPingTime, so only the check of the newest ping can match and disconnect. Example:
        /// pings at 0 s and 30 s make the first check at 45 s do nothing, and the second
        /// disconnects at 75 s if none followed.
        /// </summary>
        private void RecordLastPingTime()
        {
            DateTime pingTime = DateTime.Now;
            lastPingTime = pingTime;
            taskManager.AddTask(() =>
                {                    
                    CheckPing(pingTime);
            }, PING_INTERVAL_TOLERANCE);
        }

        private void CheckPing(DateTime dateTime)
        {            
            if (lastPingTime.Ticks == dateTime.Ticks)
            {
                connection.Disconnect();
                Debug.Log("Exceeded ping pong interval tolerance.  Restarting server");
            }
        }
    }
}
