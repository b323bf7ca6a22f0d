/*
 * Turns table events and server packets into on-screen notifications and vibration. It keeps the
 * TableData from the last EventTableJoined and listens to that table's state changes, so the
 * waiting-for-players and seat-timeout messages depend on a table having been joined. Server
 * messages, countdowns, the local player's turn and the declaration phase are passed on as they
 * arrive.
 */
using System.Linq;
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.Network.Packets;
using Rummy.Notification.Interface;
using Calleza.Packets;
using BranoVex.Vibrate;
using Rummy.GameState.Event;
using Rummy.GameTable.Event;
using Rummy.GameTable.Model;

namespace Rummy.GameState
{
    [Singleton]
    public class ServiceRummyGameNotification
    {
        private readonly IServiceVibrate serviceVibrate;
        private readonly ControllerNotification controllerNotification;

        private TableData tableData;

        [Inject]
        public ServiceRummyGameNotification(ControllerNotification controllerNotification, IServiceVibrate serviceVibrate)
        {
            this.serviceVibrate = serviceVibrate;
            this.controllerNotification = controllerNotification;
        }

        [PacketListener]
        protected void HandleNotification(SM_NOTIFICATION packet)
        {
            controllerNotification.ServerMessage(packet.message, packet.link, packet.style);
        }

        [EventListener]
        private void HandleJoinedTable(EventTableJoined evt)
        {
            if (tableData != null)
            {
                // Detaching from the previous table first stops its state changes reaching this
                // handler, and a rejoin to the same table does not stack a second subscription.
                tableData.TableStateData.OnUpdatedEvent -= HandleTableStateUpdated;
            }

            tableData = evt.TableData;
            tableData.TableStateData.OnUpdatedEvent += HandleTableStateUpdated;
        }

        private void HandleTableStateUpdated(TableState tableState)
        {
            switch (tableState)
            {
                case TableState.WAITING_FOR_PLAYERS:
                    // Only when the table has a single filled seat, with ActiveTurn called before
                    // WaitingForPlayers; every other table state does nothing.
                    if (tableData != null && tableData.FilledSeats.Count() == 1)
                    {
                        controllerNotification.ActiveTurn();
                        controllerNotification.WaitingForPlayers();
                    }
                    break;
            }
        }

        [EventListener]
        private void HandleStartGameCountdown(EventStartGameCountdown evt)
        {
            controllerNotification.StartCountdown(evt.GameTimeStartMs);
        }

        [EventListener]
        private void HandleMyPlayerTurnEvent(EventPlayerTurn evt)
        {
            // Vibrates only for the local player's turn; turns of other seats produce nothing.
            if (evt.IsMyPlayer)
            {
                controllerNotification.ActiveTurn();
                serviceVibrate.Vibrate();
            }
        }

        public void WaitingForTurn()
        {
            controllerNotification.WaitingForTurn();
        }

        [PacketListener]
        private void HandleTimedOutEvent(SM_TIMED_OUT packet)
        {
            // Needs a joined table. The local player's own timeout shows no message here.
            var gameData = tableData.SeatsData[packet.seatId].Data.GameData;
            if (!gameData.PlayerData.IsMyPlayer)
            {
                controllerNotification.PlayerTimedOut(gameData.PlayerData.PlayerInfoData.DisplayName.Data);
            }
        }

        [EventListener]
        private void HandleDeclarationPhaseEvent(EventStartDeclarePhase evt)
        {
            controllerNotification.DeclarationPhase();
            serviceVibrate.Vibrate();
        }

        public void CannotDrawJokerFromOpenDeck()
        {
            controllerNotification.CannotDrawJokerFromOpenDeck();
        }
    }
}
