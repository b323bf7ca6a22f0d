/*
 * Owns the four seat controllers of the table and maps server seat ids to screen slots. The local
 * player's seat always lands on slot 0 and the others follow in seat order. `Initialize` builds
 * and wires the controllers. `PopulateSeatData` finds the local seat, then hands each seat
 * container to its slot. Declared events from the controllers come out as slot indices.
 */
using System;
using BranoVex.Data;
using Rummy.GameTable.Model;
using BranoVex.Interface;
using Rummy.Interface.Views;
using Rummy.PopupProfile;
using BranoVex.InviteFriend;
using System.Linq;

namespace Rummy.GameTable.Interface.Player
{
    public class RummyPlayers
    {
        private readonly IGuiService guiService;
        private readonly IServiceFriend serviceFriend;
        private readonly UnityTaskManager taskManager;
        private readonly RummyServiceProfile serviceProfile;
        /// <summary>
        /// Four slots, indexed by `PlayerSeat`; `Count` always returns 4, since it counts array
        /// slots.
        /// </summary>
        private readonly IControllerPlayer[] allPlayers = new IControllerPlayer[4];
        private int playerSeatId;

        public event Action<int> OnPlayerDeclaredEvent;


        public RummyPlayers(IGuiService guiService, RummyServiceProfile serviceProfile, UnityTaskManager taskManager, IServiceFriend serviceFriend)
        {
            this.guiService = guiService;
            this.taskManager = taskManager;
            this.serviceFriend = serviceFriend;
            this.serviceProfile = serviceProfile;
        }

        public int Count
        {
            get { return allPlayers.Count(); }
        }

        /// <summary>
        /// Slot 0 gets the local player's view. `guiViews` must hold at least three views, for the
        /// other three slots in order.
        /// </summary>
        public void Initialize(GuiView myGuiView, GuiView[] guiViews)
        {
            allPlayers[(int)PlayerSeat.MY_PLAYER] = new ControllerMyPlayer(guiService, myGuiView, taskManager, serviceProfile);
            allPlayers[(int)PlayerSeat.PLAYER_TWO] = new ControllerPlayerGame(guiService, guiViews[0], taskManager, serviceProfile, serviceFriend);
            allPlayers[(int)PlayerSeat.PLAYER_THREE] = new ControllerPlayerGame(guiService, guiViews[1], taskManager, serviceProfile, serviceFriend);
            allPlayers[(int)PlayerSeat.PLAYER_FOUR] = new ControllerPlayerGame(guiService, guiViews[2], taskManager, serviceProfile, serviceFriend);

            foreach (var player in allPlayers)
            {
                player.Initialize();
                player.OnDeclaredEvent += HandleOnDeclaredEvent;
            }
        }

        private void HandleOnDeclaredEvent(byte seatId)
        {
            if (OnPlayerDeclaredEvent != null)
            {
                // The seat id is rotated to a slot index with the current `playerSeatId`.
                OnPlayerDeclaredEvent(GetSeatIndexById(seatId));
            }
        }

        public bool IsPlayingGame(int index)
        {
            return allPlayers[index].IsPlayingGame;
        }

        public bool IsMyPlayer(int index)
        {
            // `GetSeatIndexById` maps the local player's seat to 0.
            return index == 0;
        }

        public void ClearTimers()
        {
            LoopPlayers(c => c.ClearTimer());
        }

        public void ShowDisplayName()
        {
            LoopPlayers(c => c.ShowDisplayName());
        }

        public bool IsPlayerSeatId(int activeSeat)
        {
            return activeSeat == playerSeatId;
        }

        public void PopulateSeatData(DataContainer<TableSeatData>[] seatsData, GameType gameType)
        {
            // `First` throws if no occupied seat belongs to the local player. The local seat must
            // be known before the loop, because it drives every index mapping below.
            playerSeatId = seatsData.Where(seat => !seat.Data.IsEmpty).Where(seat => seat.Data.GameData.PlayerData.IsMyPlayer).First().Data.GameData.SeatId.Data;
            for (byte i = 0; i < seatsData.Length; i++)
            {
                // Uses the array position as the seat id.
                int index = GetSeatIndexById(i);
                var view = allPlayers[index];
                view.PopulateSeatData(seatsData[i], gameType);
            }
        }

        public void ResetStatus()
        {
            LoopPlayers(c => c.ShowDisplayName());
        }

        /// <summary>
        /// Adding the length keeps the result non-negative. For example, with `playerSeatId` 2,
        /// seat 2 maps to slot 0, seat 3 to 1, seat 0 to 2 and seat 1 to 3.
        /// </summary>
        public int GetSeatIndexById(int seatId)
        {
            return (seatId - playerSeatId + allPlayers.Length) % allPlayers.Length;
        }

        private void LoopPlayers(Action<IControllerPlayer> player)
        {
            foreach (var c in allPlayers)
            {
                player(c);
            }
        }
    }
}
