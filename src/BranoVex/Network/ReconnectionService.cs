/*
 * Keeps the client reconnected to the server and tells the player while it is not. Every fixed
 * update compares a cached connected flag with the connection to spot connects and drops; a drop
 * or a disconnect event starts one repeating ReconnectionTask that tries to connect every 2000 ms
 * until the connection is up, reconnection is blocked or the game is paused. Each attempt may
 * schedule a delayed message: a notification, and later a logout, in the offline game state, or a
 * popup otherwise. Close packets from the server block reconnection or, on a server restart, delay
 * it.
 */
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Network.Event;
using BranoVex.State;
using BranoVex.GameState;
using BranoVex.Notification;
using UnityEngine;
using Calleza.Packets;
using BranoVex.Interface;
using BranoVex.Interface.Common.Notification;
using BranoVex.Interface.Common.Notifications;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Views;
using BranoVex.Localization;
using BranoVex.Auth;
using BranoVex.Data;
using BranoVex.Network.Packets;

namespace BranoVex.Network
{
    [Singleton]
    public class ReconnectionService
    {
        private const int ATTEMPT_TO_RECONNECT_TIMEOUT_MS = 2000;

        private const long RECONNECTING_POPUP_DELAY = 8000;
        private const long SERVER_UPDATING_RECONNECT_DELAY = 30000;
        private const long SHOW_LOGIN_SCREEN_AFTER_RECONNECTING_MESSAGE = 10000;

        private bool initialized;
        private bool connected;
        private bool paused;
        private bool isReconnecting;
        private bool isUpdatingServer;
        private bool isNotificationPending;

        /// <summary>
        /// True whenever canShowNotification is false, which ReconnectionTask in the offline state,
        /// ShowCommonLoginScreen or the status event can cause.
        /// </summary>
        public bool CannotConnectToServerAfterTimeout { get { return !canShowNotification; } }

        public bool IsReconnectBlocked { get; private set; }

        readonly UnityTaskManager taskManager;
        readonly IGuiService guiService;
        readonly Connection connection;
        readonly PacketReceivedService packetReceivedService;
        readonly IGlobalEventDispatcher eventDispatcher;
        readonly ServiceGameState serviceGameState;
        readonly IServiceLogin serviceLogin;        
        ServiceConnection serviceConnection;

        private bool canShowNotification = true;

        private ControllerCommonPopupMessage reconnectionPopup;

        [Inject]
        public ReconnectionService(UnityTaskManager taskManager, IGuiService guiService, Connection connection, PacketReceivedService packetReceivedService, IGlobalEventDispatcher eventDispatcher, ServiceGameState serviceGameState, IServiceLogin serviceLogin, ServiceConnection serviceConnection)
        {
            this.taskManager = taskManager;
            this.guiService = guiService;
            this.connection = connection;
            this.packetReceivedService = packetReceivedService;
            this.eventDispatcher = eventDispatcher;
            this.serviceGameState = serviceGameState;
            this.serviceLogin = serviceLogin;
            this.serviceConnection = serviceConnection;
        }

        [EventListener]
        void OnShowConnectionNotificationStatusChange(EventShowConnectionNotificationStatus showConnectionNotificationStatus)
        {
            canShowNotification = showConnectionNotificationStatus.showConnectionNotifications;
        }

        [EventListener]
        void OnConnectionResponse(EventDisconnectedFromServer disconnectedFromServer)
        {
            // ServiceConnection raises this event also when a first connect fails, so the loop
            // starts after failures too.
            if (!isReconnecting)
            {
                TryToReconnect();
            }
        }

        void TryToReconnect()
        {
            // Guards against a second repeating task while one is running.
            if (isReconnecting)
            {
                Debug.Log("Reconnection task is currently running");
                return;
            }
            Debug.Log("Starting Reconnection Loop");
            isReconnecting = true;
            // ReconnectionTask returns isReconnecting, which turns false once connected, blocked
            // or paused.
            taskManager.AddRepetableTask(ReconnectionTask, ATTEMPT_TO_RECONNECT_TIMEOUT_MS, true);
        }        

        private bool CanScheduleNotification()
        {         
            // In the offline state a notification is scheduled only if none is pending and
            // notifications are allowed; in other states the popup path is always allowed.
            if (IsGameInOfflineState())
            {
                return !isNotificationPending && canShowNotification;
            }
            return true; // show other notification it does not matter
        }

        bool ReconnectionTask()
        {
            // Recomputed on every run, so once this is false TryToReconnect can start a new loop
            // later.
            isReconnecting = !connection.Connected &&
                             !IsReconnectBlocked &&
                             !paused;

            // Skips the attempt while an earlier connect is still in progress, but the loop keeps
            // running.
            if (isReconnecting && !connection.Connecting)
            {
                serviceConnection.ConnectToServer();

                if (CanScheduleNotification() && !isUpdatingServer)
                {
                    Debug.Log("#reconnection adding notification for ShowReconnectionMessage from Task");
                    if (IsGameInOfflineState())
                    {
                        canShowNotification = false; // will be enabled again if we succeed
                    }
                    // Each attempt schedules its own message 8000 ms later, and
                    // ShowReconnectionMessage checks the state again when it fires. Outside the
                    // offline state, attempts at 0, 2000, 4000 and 6000 ms give popups at 8000 to
                    // 14000 ms, each newer popup disabling the one before.
                    taskManager.AddTask(ShowReconnectionMessage, RECONNECTING_POPUP_DELAY);
                }
            }

            return isReconnecting;
        }

        /// <summary>
        /// Unblocking while disconnected restarts the loop, except during a server update, where
        /// the delayed task from OnServerConnectionClose does it.
        /// </summary>
        public void SetConnectionBlocked(bool blocked)
        {
            IsReconnectBlocked = blocked;
            if (!blocked && !connection.Connected && !isUpdatingServer)
            {
                TryToReconnect();
            }
        }

        [EventListener]
        void OnApplicationPause(UnityApplicationPauseEvent pausedEvent)
        {
            // initialized is set on the first connection only, so pause events before it are
            // ignored.
            if (initialized)
            {
                // While paused, both disconnection detection and ReconnectionTask stand still.
                paused = pausedEvent.IsPaused;
                if (paused)
                {
                    // connected is cleared first so this deliberate disconnect is not later
                    // treated as a drop; on resume TryToReconnect is called directly instead.
                    if (connected)
                    {
                        Debug.Log("Game paused. Disconnecting from server");
                        connected = false;
                        connection.Disconnect();
                    }
                }
                else
                {
                    TryToReconnect();
                }
            }
        }

        [EventListener]
        void OnFixedUpdate(UnityFixedUpdateEvent fixedUpdateEvent)
        {
            if (!paused)
            {
                DetectDisconnection();
            }
        }

        void DetectDisconnection()
        {
            // Edge detection against the cached flag: each connect or drop is handled once, not on
            // every fixed update.
            if (JustConnected())
            {
                OnJustConnected();
            }

            if (JustDisconnected())
            {
                OnJustDisconnected();
            }
        }

        private bool JustConnected()
        {
            return !connected && connection.Connected;
        }

        private void OnJustConnected()
        {
            // must be here to guard for fast pause/connect flow
            initialized = true;
            connected = true;

            // isUpdatingServer is cleared only here, when a popup was open at the time of
            // reconnection.
            if (reconnectionPopup != null)
            {
                isUpdatingServer = false;
                reconnectionPopup.Disable();
                reconnectionPopup = null;
            }
        }

        private bool JustDisconnected()
        {
            return connected && !connection.Connected;
        }

        private void OnJustDisconnected()
        {
            connected = false;
            connection.Disconnect();
            Debug.Log("Detected disconnection step 1 running packets");
            // Packets still queued run before the check below, so a close packet handled here can
            // set IsReconnectBlocked or isUpdatingServer in time to keep the loop from starting.
            packetReceivedService.ExecuteReceivedPacketTask();

            Debug.Log("Detected disconnection step 2, checking for reconnectionPopup.");
            if (!IsReconnectBlocked && !isUpdatingServer)
            {
                TryToReconnect();
            }
        }

        /// <summary>
        /// Runs 10000 ms after an offline reconnecting notification; if still disconnected and
        /// offline, it disables further notifications, logs out and shows the check-internet
        /// notification.
        /// </summary>
        private void ShowCommonLoginScreen()
        {
            Debug.Log("#reconnection Clearing notification in ShowCommonLoginScreen");
            isNotificationPending = false;
            if (isReconnecting && !connection.Connected && IsGameInOfflineState())
            {
                Debug.Log("#reconnection initiate logout procedure, unable to connect to server after: " + SHOW_LOGIN_SCREEN_AFTER_RECONNECTING_MESSAGE);
                canShowNotification = false;
                serviceLogin.Logout();
                ShowReconnectionNotification(GameDataKey.ServiceReconnection_Check_Internet_Connection);
            }
        }

        bool IsGameInOfflineState()
        {
            return serviceGameState.GameState == EnumGameState.OFFLINE;
        }

        private void ShowReconnectionMessage()
        {
            // Scheduled 8000 ms earlier, so it shows nothing if the connection came back or the
            // loop ended meanwhile.
            if (isReconnecting && !connection.Connected)
            {
                if(IsGameInOfflineState())
                {
                    Debug.Log("#reconnection #notification Game State: " + serviceGameState.GameState);
                    ShowReconnectionNotification(GameDataKey.ServiceReconnection_ReconnectingMessage);
                    taskManager.AddTask(ShowCommonLoginScreen, SHOW_LOGIN_SCREEN_AFTER_RECONNECTING_MESSAGE);
                }
                else
                {
                    Debug.Log("#reconnection #popup Game State: " + serviceGameState.GameState);
                    ShowConnectionInfoPopup(GameDataKey.ServiceReconnection_ReconnectingTitle, GameDataKey.ServiceReconnection_ReconnectingMessage);
                }
            }                 
        }

        private void ShowReconnectionNotification(GameDataKey gameDataKey)
        {
            Debug.Log("#reconnection CanShowNotification: " + canShowNotification + ", isNotificationPending: " + isNotificationPending + ", CanSheduleNotification: " +  CanScheduleNotification());
            // Always built for the offline game state with urgent priority, whatever state the
            // caller was in.
            TaskNotification notification = new TaskNotification(new DataContainer<LocalizationText>(gameDataKey.ToLocalizationText()), EnumGameState.OFFLINE, EnumNotificationPriority.URGENT, 5000, NotificationStyle.NORMAL);
            eventDispatcher.BroadcastEvent(new EventNotification(notification));
        }

        private void ShowUpdatingServerPopup()
        {
            ShowConnectionInfoPopup(GameDataKey.ServiceAuth_ServerUpdate_MessageTitle, GameDataKey.ServiceAuth_ServerUpdate_Message);
        }

        private void ShowConnectionInfoPopup(GameDataKey title, GameDataKey message)
        {            
            // The popup is stored when created so a later successful connection can close it;
            // a previously stored popup is closed when a newer one replaces it.
            guiService.ShowGenericPopup(new PopupCommonMessageData{Message = message.ToLocalizationText(), Title = title.ToLocalizationText()}, true, reconnectionPopup =>
            {
                // The lambda parameter shadows the field, hence the this. qualifier.
                if (this.reconnectionPopup != null && this.reconnectionPopup != reconnectionPopup)
                {
                    this.reconnectionPopup.Disable();
                }
                this.reconnectionPopup = reconnectionPopup;
                this.reconnectionPopup.UpdateInterfaceLayer(InterfaceLayer.SystemPopupInterface);
            });
        }

        private void ShowAlreadyLoggedInPopup()
        {
            // The popup is closable, and Application.Quit is passed along as a callback.
            guiService.ShowGenericPopup(new PopupCommonMessageData { Closable = true, Message = GameDataKey.ServiceAuth_AlreadyLoggedIn_Message.ToLocalizationText(), Title = GameDataKey.ServiceAuth_AlreadyLoggedIn_MessageTitle.ToLocalizationText(), ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText()}, true, null, Application.Quit);
        }

        [PacketListener]
        private void OnServerConnectionClose(SM_CONNECTION_CLOSED packet)
        {
            // Kick, ban, another login on the account and the error reasons show a popup and block
            // reconnection, which ends ReconnectionTask; reasons not listed do nothing.
            switch (packet.reason)
            {
                case ConnectionCloseReason.KICK:
                    ShowConnectionInfoPopup(GameDataKey.ServiceAuth_Kicked_MessageTitle, GameDataKey.ServiceAuth_Kicked_Message);
                    SetConnectionBlocked(true);
                    break;
                case ConnectionCloseReason.BAN:
                    ShowConnectionInfoPopup(GameDataKey.ServiceAuth_Banned_MessageTitle, GameDataKey.ServiceAuth_Banned_Message);
                    SetConnectionBlocked(true);
                    break;
                case ConnectionCloseReason.SOMEBODY_LOGGED_IN_ON_ACC:
                    ShowAlreadyLoggedInPopup();
                    SetConnectionBlocked(true);
                    break;
                case ConnectionCloseReason.SERVER_RESTART:
                    // Marking the update first makes SetConnectionBlocked(false) and
                    // OnJustDisconnected skip reconnecting, so the retry comes from the task 30000
                    // ms later; if a loop still runs then, TryToReconnect just logs and returns.
                    isUpdatingServer = true;
                    ShowUpdatingServerPopup();
                    SetConnectionBlocked(false);
                    taskManager.AddTask(() =>
                    {
                        TryToReconnect();
                    }, SERVER_UPDATING_RECONNECT_DELAY);
                    break;
                case ConnectionCloseReason.NOT_AUTHED:
                case ConnectionCloseReason.ERROR:
                case ConnectionCloseReason.ENCRIPTION_ERROR:
                case ConnectionCloseReason.INCOMPATIBLE:
                    ShowConnectionInfoPopup(GameDataKey.ServiceAuth_ConnectionError_MessageTitle, GameDataKey.ServiceAuth_ConnectionError_Message);
                    SetConnectionBlocked(true);
                    break;

            }
        }
    }
}
