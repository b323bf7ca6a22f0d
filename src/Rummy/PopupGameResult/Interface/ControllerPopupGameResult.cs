/*
 * Shows the end-of-hand result popup for up to four seats and closes it again. SetupInterface
 * builds one winner row and three regular rows from the view's sub-views and hooks the game
 * table's disable callback. The table data stored from the last EventTableJoined is read when
 * EventGameEnded opens the popup. That handler fills the id label, populates or clears each row
 * and schedules a timed close. A game start, the table callback or the timer each close the popup
 * only if it is still enabled.
 */
using System;
using System.Linq;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupGameResult;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using Rummy.GameState.Event;
using Rummy.GameState.Model;
using Rummy.GameTable.Event;
using Rummy.GameTable.Interface;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.GameTable.Model;
using Rummy.Interface;
using Rummy.Interface.Views;
using Rummy.PopupGameResult.Interface.Player;
using UnityEngine;

namespace Rummy.PopupGameResult.Interface
{
    [Singleton]
    public class ControllerPopupGameResult : ControllerCommonPopupGameResult
    {
        private readonly PoolManagerPlayingCardGroup poolCardGroup;
        private readonly UnityTaskManager taskManager;
        private readonly RummyGameData gameData;
        private readonly ControllerGameTable controllerGameTable;
        /// <summary>
        /// Four fixed slots: index 0 is the winner row and 1 to 3 are regular rows, and results are
        /// matched to slots by array position.
        /// </summary>
        private readonly IControllerGameResultPlayer[] playerList = new IControllerGameResultPlayer[4];
        /// <summary>
        /// Set from EventTableJoined and read by OnReceivedGameResult, so a table must have been
        /// joined before a game ends.
        /// </summary>
        private TableData tableData;

        [Inject]
        public ControllerPopupGameResult(IGuiService guiService, PoolManagerPlayingCardGroup poolCardGroup, UnityTaskManager taskManager, RummyGameData gameData,
                                         ControllerGameTable controllerGameTable) : base(guiService)
        {
            this.gameData = gameData;
            this.taskManager = taskManager;
            this.poolCardGroup = poolCardGroup;
            this.controllerGameTable = controllerGameTable;
        }

        private IElementLabel LabelId
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupGameResult.ElementLabelId); }
        }

        protected override void SetupInterface()
        {
            base.SetupInterface();

            var playerResultZero = new ControllerGameResultPlayerWinner(GuiService, View.GetSubView(ElementsViewCommonPopupGameResult.DynamicViewGameResultWinner), poolCardGroup);
            // Each row is initialized right after construction because its card hand is created in
            // Initialize, and PopulateData and ClearResult both use it.
            playerResultZero.Initialize();
            playerList[0] = playerResultZero;

            var playerResultOne = new ControllerGameResultPlayerGame(GuiService, View.GetSubView(ElementsViewCommonPopupGameResult.DynamicViewGameResultPlayer0), poolCardGroup);
            playerResultOne.Initialize();
            playerList[1] = playerResultOne;

            var playerResultTwo = new ControllerGameResultPlayerGame(GuiService, View.GetSubView(ElementsViewCommonPopupGameResult.DynamicViewGameResultPlayer1), poolCardGroup);
            playerResultTwo.Initialize();
            playerList[2] = playerResultTwo;

            var playerResultThree = new ControllerGameResultPlayerGame(GuiService, View.GetSubView(ElementsViewCommonPopupGameResult.DynamicViewGameResultPlayer2), poolCardGroup);
            playerResultThree.Initialize();
            playerList[3] = playerResultThree;

            // Closes this popup along with the table. The Enabled check skips a popup that is
            // already closed.
            controllerGameTable.RegisterDisabledEvent(() =>
                                                      {
                                                          if (Enabled)
                                                          {
                                                              Disable();
                                                          }
                                                      });
        }

        /// <summary>
        /// EnumTint and EnumCancel give the base class the ids of this view's tint and cancel
        /// buttons.
        /// </summary>
        protected override Enum EnumTint()
        {
            return ElementsViewCommonPopupGameResult.ElementButtonTint;
        }

        protected override Enum EnumCancel()
        {
            return ElementsViewCommonPopupGameResult.ElementButtonCancel;
        }

        private void UpdateGameAndHandId(long gameId, long handId)
        {
            LabelId.SetGameDataText(GameDataKey.GameTable_GameResult_HandTableId.ToLocalizationText(gameId, handId));
        }

        private void UpdateGameId(long gameId)
        {
            LabelId.SetGameDataText(GameDataKey.GameTable_GameResult_TableId.ToLocalizationText(gameId));
        }

        [EventListener]
        private void OnReceivedGameResult(EventGameEnded evt)
        {
            GuiService.OpenPopup<ControllerPopupGameResult>(controller =>
                                                            {
                                                                // Point games show only the game id, and every other
                                                                // game type shows both the game id and the hand id.
                                                                if (tableData.Config.gameType == GameType.POINT)
                                                                {
                                                                    UpdateGameId(gameData.GameId.Data);
                                                                }
                                                                else
                                                                {
                                                                    UpdateGameAndHandId(gameData.GameId.Data, gameData.HandId.Data);
                                                                }

                                                                // The winnings label and the winner's rank sprite
                                                                // show only when every result has nonzero winnings.
                                                                // TrueForAll on an empty list returns true.
                                                                bool isGameEnded = evt.GamerEndGameResults.ToList().TrueForAll(r => r.Winnings != 0);

                                                                // Slots without a result are cleared, and results
                                                                // past the fourth are not shown. With 2 results,
                                                                // slots 0 and 1 are populated and slots 2 and 3 are
                                                                // cleared.
                                                                int length = evt.GamerEndGameResults.Length;
                                                                for (int i = 0; i < playerList.Length; i++)
                                                                {
                                                                    if (i < length)
                                                                    {
                                                                        playerList[i].PopulateData(evt.GamerEndGameResults[i], isGameEnded);
                                                                    }
                                                                    else
                                                                    {
                                                                        playerList[i].ClearResult();
                                                                    }
                                                                }

                                                                // Scheduled close, with the event's
                                                                // ResultPopupDisplayTimeMs passed as the task's time
                                                                // argument. The Enabled check makes it do nothing if
                                                                // a game start or the table has already closed the
                                                                // popup.
                                                                taskManager.AddTask(() =>
                                                                                    {
                                                                                        if (Enabled)
                                                                                        {
                                                                                            Disable();
                                                                                        }
                                                                                    }, evt.ResultPopupDisplayTimeMs);

                                                                Debug.Log("Displaying game result time: " + evt.ResultPopupDisplayTimeMs);
                                                            });
        }

        [EventListener]
        private void HandleOnTableJoined(EventTableJoined evt)
        {
            tableData = evt.TableData;
        }

        /// <summary>
        /// A new game closes a result popup that is still showing.
        /// </summary>
        [EventListener]
        private void OnGameStart(EventGameStarted evt)
        {
            if (Enabled)
            {
                Disable();
            }
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupGameResult;
        }
    }
}
