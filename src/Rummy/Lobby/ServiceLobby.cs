/*
 * Handles the lobby's join-game flow. RequestJoinGame checks the local player's chips against the
 * server-configured minimum for the chosen game type. If the player is short, it offers the in-app
 * purchase popup and sends nothing. Otherwise it stamps joinGameTime, sends a match request packet
 * and broadcasts a lobby event; when a new game later starts, the elapsed seconds go to analytics.
 * A failed-join packet is turned into a broadcast event, and each table join bumps a shared
 * interval counter.
 */
using System;
using Calleza.Packets;
using BranoVex.Analytics;
using BranoVex.Auth;
using BranoVex.Auth.Event;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Game.Event;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Rummy.GameState.Event;
using CmnTools.Suice;
using Rummy.Config;
using Rummy.GameTable.Event;
using Rummy.GameTable.Model;
using Rummy.Lobby.Event;
using Rummy.Interface;
using BranoVex.SocialPlatforms.Facebook;
using Rummy.PopupFacebookConnect.Interface;
using BranoVex.Interface.Common.Notification;
using BranoVex.Shutdown;
using Rummy.PopupIAP.Interface;
using Rummy.Player.Model;

namespace Rummy.Lobby
{
    [Singleton]
    public class ServiceLobby : IServiceLobby
	{
		private readonly Connection connection;
		private readonly IGuiService guiService;
        private readonly MyPlayerData myPlayerData;
        /// <summary>
        /// Incremented on every table join and every time the Facebook connect popup is opened.
        /// </summary>
        private readonly ShowInterval intervalFBConnect = new ShowInterval ("PlayerPref_PlayedGames", 3);
		private readonly IServiceLogin serviceLogin;
		private readonly IRummyServerConfig serverConfig;
        private readonly IServiceShutdown serviceShutdown;
        private readonly AnalyticsManager analyticsManager;
        private readonly GlobalEventDispatcher eventDispatcher;
		/// <summary>
		/// Set just before each match request is sent and read when a new game starts, so a later
		/// request replaces the start point of an earlier one.
		/// </summary>
		DateTime joinGameTime;

		[Inject]
        public ServiceLobby(IGuiService guiService, IRummyServerConfig serverConfig, Connection connection, GlobalEventDispatcher eventDispatcher, AnalyticsManager analyticsManager,
			MyPlayerData myPlayerData, IServiceShutdown serviceShutdown, IServiceLogin serviceLogin)
		{
			this.connection = connection;
			this.guiService = guiService;
			this.serviceLogin = serviceLogin;
            this.myPlayerData = myPlayerData;
			this.serverConfig = serverConfig;
            this.serviceShutdown = serviceShutdown;
            this.eventDispatcher = eventDispatcher;
            this.analyticsManager = analyticsManager;
        }

        public bool IsNewUser
        {
            get
            {
                // A player counts as new while at most five games are played: 5 gives true, 6
                // gives false.
                return myPlayerData.PlayerData.StatsData.GamesPlayed.Data <= 5;
            }
        }

		[EventListener]
		void GameStarted(EventGameStarted gameStarted)
		{
			// Only a new game is timed; other game-started events leave analytics untouched.
			if (gameStarted.NewGame)
			{
				analyticsManager.ReportTimeToJoinGame((float)(DateTime.Now- joinGameTime).TotalSeconds);
			}
		}

        [PacketListener]
        void OnFailedToJoinGame(SM_JOIN_GAME_FAILED packet)
        {
            // Forwards the server's reason unchanged, so listeners react to the event instead of
            // the packet.
            eventDispatcher.BroadcastEvent(new EventJoinGameFailed()
            {
                Reason = packet.reason
            });
        }

        public void RequestJoinGame(GameType gameType)
        {
            // When chips fall short nothing is sent, because HasEnoughChips has already shown the
            // purchase prompt.
            if (HasEnoughChips(gameType))
                SendRequestJoinGame(gameType);
        }

        bool HasEnoughChips(GameType gameType)
        {
            // POINT uses the points-rummy minimum and POOL_101 its own, and every other game type
            // falls through to the pool 201 minimum. For example, 800 chips against a minimum of
            // 1000 gives false.
            bool hasEnoughChips = myPlayerData.PlayerData.PlayerInfoData.Chips.Data >= (gameType == GameType.POINT ? serverConfig.MinChipsForPointsRummy.Data : (gameType == GameType.POOL_101 ? serverConfig.MinChipsForPool101.Data : serverConfig.MinChipsForPool201.Data));
            if (!hasEnoughChips)
            {
                // The confirm callback opens the in-app purchase popup, and no decline action is
                // passed.
                guiService.ShowConfirmationPopup(
                    new PopupCommonConfirmationData()
                    {
                        DeclineButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonNo),
                        ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonYes),
                        Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServerConfig_NotEnoughChips_Message),
                        Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServerConfig_NotEnoughChips_MessageTitle)
                    },
                    () => guiService.OpenPopup<ControllerPopupIAP>(),
                    false
                );
            }
            return hasEnoughChips;
        }

        void SendRequestJoinGame(GameType gameType)
        {			
			// Stamped before sending, so the time reported at game start includes the whole server
			// round trip.
			joinGameTime = DateTime.Now;
            connection.SendPacket (new CM_MATCH_INTO_GAME ()
                                           {
                                               gameType = gameType
                                           });

            eventDispatcher.BroadcastEvent(new EventLobbyRequestJoinGame()
            {
                GameType = gameType
            });
		}
        
		[EventListener]
        void OnJoinedTable(EventTableJoined joinedTableEvent)
        {
			intervalFBConnect.IncrementCount();
        }

        void ShowFacebookConnect(Action cancelCallback)
        {
			// The caller's cancel action is hooked onto the popup's cancel event, and opening the
			// popup also counts toward the shared interval.
			guiService.OpenPopup<ControllerPopupFacebookConnect> (c => c.OnClickCancelEvent += cancelCallback, false, false);
			intervalFBConnect.IncrementCount();
        }
    }
}
