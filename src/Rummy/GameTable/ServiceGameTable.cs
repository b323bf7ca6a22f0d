/*
 * Keeps the client's model of the current table in step with server packets and game events. An
 * SM_TABLE_INFO packet is turned into a four-slot seat array, with unfilled slots set to
 * TableSeatData.EMPTY_SEAT. That array either creates a new TableData or is merged seat by seat
 * into the existing one. Creating a table, adding a seat and removing a seat all wait until the
 * ControllerGameTable view is enabled. Returning to the LOBBY state clears tableData, so the next
 * table info starts a fresh table. RequestJoinTable hands loadingStatus to the loading screen; it
 * completes when table info arrives and drops to zero on leaving or a timeout removal.
 */
using System;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Chat.Event;
using BranoVex.CommonInterface;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.GameState.Event;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Views;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Rummy.BannerAds;
using Rummy.GameState.Model;
using Rummy.GameTable.Event;
using Rummy.GameTable.Interface;
using Rummy.GameTable.Model;
using Rummy.Interface;
using Rummy.Lobby.Event;
using Rummy.Player;
using Rummy.Player.Model;

namespace Rummy.GameTable
{
    [Singleton]
    public class ServiceGameTable : IServiceGameTable
    {
        /// <summary>
        /// Size of every seat array built here, so seat indexes from packets have to fall in 0 to
        /// 3.
        /// </summary>
        public const int MAX_TABLE_SEATS = 4;

        private readonly Connection connection;
        private readonly IGuiService guiService;
        private readonly IFactoryPlayerData factoryPlayerData;
        private readonly GlobalEventDispatcher eventDispatcher;

        /// <summary>
        /// RequestJoinTable links this to the table view's child loading status. It reaches
        /// COMPLETED_PROGRESS on table info and is reset to 0 by LeaveTable and a timeout removal.
        /// </summary>
        private readonly LoadingStatus loadingStatus = new LoadingStatus("GameTable", null);

        /// <summary>
        /// Null while not at a table: set by the first SM_TABLE_INFO and cleared when the game
        /// state becomes LOBBY. The chat, update-info and seat handlers read it directly, so they
        /// expect a table to be loaded.
        /// </summary>
        private TableData tableData;

        [Inject]
        public ServiceGameTable(Connection connection, IGuiService guiService,
            GlobalEventDispatcher eventDispatcher, IFactoryPlayerData factoryPlayerData)
        {
            this.connection = connection;
            this.guiService = guiService;
            this.eventDispatcher = eventDispatcher;
            this.factoryPlayerData = factoryPlayerData;
        }

        [PacketListener]
        private void OnReceiveShutdown(SM_SET_SHUTDOWN_STATE packet)
        {
            // The shutdown popup appears only while seated at a table whose game type is not TEST;
            // otherwise the packet has no effect.
            if (tableData != null && tableData.Config.gameType != GameType.TEST)
                guiService.ShowGenericPopup (new PopupCommonMessageData
                    {
                        Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_PoolGameType_Shutdown_Message),
                        Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_PoolGameType_Shutdown_MessageTitle),
                        ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonOk),
                        Closable = true
                    });
        }

        public void LeaveTable()
        {
            connection.SendPacket(new CM_LEAVE_TABLE ());
            // Reset so the next join's loading screen starts again from zero.
            loadingStatus.Progress = 0;

            if(BannerAdHandler.Instance != null)
            {
                BannerAdHandler.Instance.DisableAd();
            }
        }

        [EventListener]
        private void OnGameStateUpdated(EventGameStateUpdated evt)
        {
            if (evt.GameState == BranoVex.State.EnumGameState.LOBBY)
            {
                UnityEngine.Debug.Log("Setting table data = null");
                tableData = null;
            }
        }

        [EventListener]
        private void OnReceiveChatMessage(EventMessageChatReceive evt)
        {
            // The event's SeatId is cast to an index into the four-slot seat array, and the
            // message goes to the player data in that seat.
            tableData.SeatsData[(int)evt.SeatId].Data.BroadcastChat(evt.Message);
        }

        [PacketListener]
        private void OnReceiveNewSeatInfo(SM_NEW_TABLE_SEAT newSeatPacket)
        {
            // Deferred until ControllerGameTable is enabled, the same gate SetupNewTableData uses
            // before broadcasting EventTableJoined.
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                var seatData = CreateTableSeatData(newSeatPacket.tableSeat);
                UnityEngine.Debug.Log("Player joined table: " + seatData);
                // A player who joins through this packet is marked as waiting for the next game
                // rather than taking part in the current one.
                seatData.GameData.State.Data = RummyGamerState.WAITING_FOR_NEXT_GAME;
                tableData.UpdateSeat(seatData);
            });
        }

        [PacketListener]
        private void OnReceiveLeaveSeatInfo(SM_REMOVE_TABLE_SEAT removeSeatPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                UnityEngine.Debug.Log("Player left table on seatIndex: " + removeSeatPacket.seatIndex);
                tableData.RemoveSeat(removeSeatPacket.seatIndex);
            });
        }

        [PacketListener]
        private void RemovedFromTable(SM_REMOVED_FROM_TABLE_TIMEDOUT packet)
        {
            loadingStatus.Progress = 0;
        }

        [PacketListener]
        private void OnTableUpdateInfo(SM_TABLE_UPDATE_INFO updateInfo)
        {
            // Only the state and start time change here; seats are untouched.
            tableData.TableStateData.Data = updateInfo.tableState;
            tableData.GameStartTimeMsData.Data = updateInfo.startGameTimeMs;
        }

        [PacketListener]
        private void OnReceivedTableInfo(SM_TABLE_INFO tableInfo)
        {
            var seatDatas = CreateTableSeatData(tableInfo);

            // The first info after the lobby builds the table. Later infos while still at the
            // table only update or clear seats.
            if(tableData == null)
            {
                SetupNewTableData(tableInfo, seatDatas);
            }
            else
            {
                UpdateTableData(seatDatas);
            }

            // Set to complete whether the table was created or only updated.
            loadingStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
        }

        private void SetupNewTableData(SM_TABLE_INFO tableInfo, TableSeatData[] seatDatas)
        {
            tableData = new TableData(tableInfo, seatDatas);

            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
                {
                    // Checked again because the game state may return to LOBBY and clear tableData
                    // before the view becomes enabled.
                    if(tableData != null)
                    {
                        eventDispatcher.BroadcastEvent(new EventTableJoined
                            {
                                TableData = tableData
                            });
                    }
                });
        }

        private void UpdateTableData(TableSeatData[] seatDatas)
        {
            // Walks all four slots, not just those in the packet. Example: slots [A, empty, B,
            // empty] give UpdateSeat(A), RemoveSeat(1), UpdateSeat(B), RemoveSeat(3), so a player
            // missing from the latest info is dropped.
            for(int seatIndex = 0; seatIndex < seatDatas.Length; ++seatIndex)
            {
                var seatData = seatDatas[seatIndex];
                if(seatData.IsEmpty)
                    tableData.RemoveSeat(seatIndex);
                else
                    tableData.UpdateSeat(seatData);
            }
        }

        private TableSeatData[] CreateTableSeatData(SM_TABLE_INFO tableInfo)
        {
            // Every slot starts empty and is then filled at each packet seat's seatIndex; if two
            // seats share an index, the later one wins.
            var seatDatas = CreateEmptyTableSeatsData();

            foreach(var seatData in tableInfo.seats)
            {
                seatDatas[seatData.seatIndex] = CreateTableSeatData(seatData);
            }
            return seatDatas;
        }

        private TableSeatData CreateTableSeatData(TableSeatPacketData seatPacketData)
        {
            var playerData = factoryPlayerData.CreatePlayerData(seatPacketData.playerInfo, seatPacketData.playerStats);
            // The player data is tagged with its seat index, which OnReceiveNewSeatInfo then
            // passes to UpdateSeat.
            var playerGameData = new PlayerGameData(playerData, seatPacketData.seatIndex);
            return new TableSeatData(playerGameData);
        }

        private TableSeatData[] CreateEmptyTableSeatsData()
        {
            TableSeatData[] seats = new TableSeatData[MAX_TABLE_SEATS];
            for(int seatId = 0; seatId < seats.Length; ++seatId)
            {
                // Every empty slot refers to the same EMPTY_SEAT value.
                seats[seatId] = TableSeatData.EMPTY_SEAT;
            }
            return seats;
        }

        [EventListener]
        private void RequestJoinTable (EventLobbyRequestJoinGame evt)
        {
            // The common loading view opens first. Inside its callback the table view is opened
            // and its child loading status is tied to loadingStatus, so the loading screen follows
            // the arrival of table info.
            guiService.OpenView<BranoVex.CommonInterface.ControllerCommonLoading>(
                loading => 
                {
                    //Remove regular loading bar.
                    loading.LoadingBar = false;

                    //Setup loading data status for child controller.
                    var controllerGameTable = guiService.OpenView<ControllerGameTable>(null, true);
                    loading.SetLoadingStatus(controllerGameTable.SetChildLoadingStatus(loadingStatus));
                }, true);
        }
    }
}
