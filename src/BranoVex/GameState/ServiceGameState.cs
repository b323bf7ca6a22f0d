/*
 * Tracks the server-driven game state and switches the main screen to match it. Each game state
 * packet stores the old value and sets the new one. It then opens the matching view behind a
 * loading screen and broadcasts an event with both values to global listeners. The state starts as
 * offline once Initialize runs.
 */
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.GameState.Event;
using BranoVex.Interface;
using BranoVex.Interface.Common.Login;
using BranoVex.Interface.Common.Lobby;
using BranoVex.Network.Packets;
using BranoVex.State;
using Calleza.Packets;
using BranoVex.CommonInterface;
using UnityEngine;
using Rummy.GameTable.Interface;


namespace BranoVex.GameState
{
    [Singleton]
    public class ServiceGameState : InitializeDependency
    {
        public EnumGameState GameState { get; private set; }
        
        private readonly IGuiService guiService;
        private readonly GlobalEventDispatcher eventDispatcher;

        [Inject]
        public ServiceGameState(GlobalEventDispatcher eventDispatcher, IGuiService guiService)
        {
            this.guiService = guiService;
            this.eventDispatcher = eventDispatcher;
        }

        public void Initialize()
        {
            this.GameState = EnumGameState.OFFLINE;
        }

        /// <summary>
        /// GameState must be set before UpdateGameStateUI runs, because that method switches on it.
        /// The event goes out after the view load has started.
        /// </summary>
        [PacketListener]
        private void OnGameStateUpdated(SM_GAME_STATE gameState)
        {
            var lastGameState = GameState;
            GameState = gameState.gameState;

			Debug.Log("Game State Updated: " + GameState);
            UpdateGameStateUI();
			
            // Broadcast
            var guiEvent = new EventGameStateUpdated()
            {
                PreviousGameState = lastGameState,
                GameState = gameState.gameState
            };
            eventDispatcher.BroadcastEvent(guiEvent);
        }
        
        /// <summary>
        /// Offline opens the login view. Table opens the game table in spinner mode and keeps the
        /// screen awake. Lobby restores the system sleep setting and opens the lobby with theme
        /// music. Any other state leaves the UI as it is.
        /// </summary>
        private void UpdateGameStateUI()
        {

            switch (GameState)
            {
                case EnumGameState.OFFLINE:
                {
                    TryLoadGameStateUI<ControllerCommonLogin>();
                    break;
                }

                case EnumGameState.TABLE:
                {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    TryLoadGameStateUI<ControllerGameTable>(true);
                    break;
                }
                case EnumGameState.LOBBY:
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                    TryLoadGameStateUI<ControllerCommonLobby>(false, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Opens the loading view and, in its setup callback, chooses bar or spinner mode and
        /// music. It then passes the result of opening the target view to the loading view as its
        /// status.
        /// </summary>
        private void TryLoadGameStateUI<T>(bool showSpinnerMode = false, bool playThemeMusic = false) where T: GuiViewController
        {
			Debug.Log("Is Opened view: " + guiService.IsViewOpen<T>() + " view: " + typeof(T).FullName);
			guiService.OpenView<ControllerCommonLoading>(loadingInterface =>
			{
				loadingInterface.LoadingBar = !showSpinnerMode;
				loadingInterface.PlayThemeMusic = playThemeMusic;
				loadingInterface.SetLoadingStatus(guiService.OpenView<T>(null, true));
			}, true);
        }


    }

}
