/*
 * Starts the first connection on Unity start and turns the connection's connect and disconnect
 * callbacks into dispatcher events. Both events are broadcast from a task added to the task
 * manager rather than inside the callback. The first ConnectToServer resolves the configured
 * hostname with DNS on a task and connects to the first address; once Connect has returned without
 * throwing, later calls, such as each ReconnectionService attempt, use ConnectToLastEndPoint.
 */
using System;
using System.Net;
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Network.Event;
using BranoVex.Config;
using UnityEngine;

namespace BranoVex.Network
{
    [Singleton]
    public class ServiceConnection
    {
        readonly BranoVexConfig config;
        readonly Connection connection;
        readonly UnityTaskManager taskManager;
        readonly GlobalEventDispatcher eventDispatcher;
        bool hasAttemptedToConnect;        
        bool isConnecting;

        [Inject]
        public ServiceConnection(BranoVexConfig config, Connection connection, UnityTaskManager taskManager, GlobalEventDispatcher eventDispatcher)
        {
            this.config = config;
            this.connection = connection;
            this.taskManager = taskManager;
            this.eventDispatcher = eventDispatcher;
        }

        [EventListener]
        void OnStartEvent(UnityStartEvent startEvent)
        {
            RegisterConnectionListener();
            ConnectToServer();
        }

        void RegisterConnectionListener()
        {
            connection.OnConnectedEvent += UpdateConnectionStatus;
            connection.OnDisconnectedEvent += () =>
            {
                UpdateConnectionStatus(false);
            };
        }

        void UpdateConnectionStatus(bool connected)
        {
            if (connected)
            {
                taskManager.AddTask(() =>
                {
                    eventDispatcher.BroadcastEvent(new EventConnectedToServer());
                });
            }
            else
            {
                taskManager.AddTask(() =>
                {
                    eventDispatcher.BroadcastEvent(new EventDisconnectedFromServer());
                });
            }
        }

        public void ConnectToServer()
        {
            if (hasAttemptedToConnect)
            {
                connection.ConnectToLastEndPoint();
            }
            else
            {
                taskManager.AddTask(() =>
                {
                    try
                    {
                        NetworkConfig.ServerInfo serverInfo = config.NetworkConfig.GetServerInfo();
                        // An empty address list, a failed lookup or a failed connect lands in the
                        // catch, which reports a disconnect so listeners such as
                        // ReconnectionService can retry.
                        IPAddress ipAddress = Dns.GetHostEntry(serverInfo.Hostname).AddressList[0];
                        connection.Connect(ipAddress, serverInfo.Port);
                        // Set only after Connect returns without throwing, so a failed first
                        // attempt resolves the hostname again next time.
                        hasAttemptedToConnect = true;
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("Invalid server information in network config: " + ex.Message);
                        UpdateConnectionStatus(false);
                    }
                });
            }
        }
    }
}
