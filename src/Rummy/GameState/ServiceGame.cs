/*
 * Keeps the client's view of a running rummy game in step with the server. Player actions go out
 * as packets over the connection. Server packets arrive at the packet listeners, and most of these
 * hand their work to ExecuteWhenViewIsEnabled for the game table view. That work updates seat
 * states in the TableData kept from the last EventTableJoined, then broadcasts events for the UI.
 * A local stack mirrors the open deck: it is rebuilt from game info, pushed on discards and popped
 * on open-deck draws. The last started turn is remembered so the previous seat can be reset when a
 * new turn begins.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.Network.Packets;
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.Network;
using Rummy.GameTable.Event;
using Rummy.GameTable.Interface;
using BranoVex.CommonInterface;
using BranoVex.Interface;
using BranoVex.Audio;
using Rummy.GameTable.Model;
using Rummy.GameState.Model;
using Rummy.GameState.Event;
using Rummy.Lobby.Interface;
using BranoVex.Util.Precondition;
using BranoVex.Time;
using BranoVex.Interface.Common.PopupConfirmation;
using Rummy.PopupIAP.Interface;
using BranoVex.Interface.Views;
using BranoVex.CardGame.Model;
using Rummy.BannerAds;
using UnityEngine;

namespace Rummy.GameState
{
    [Singleton]
    public class ServiceGame : IServiceGame
    {
        /// <summary>
        /// Local mirror of the discard pile, with the face-up card on top of the stack.
        /// SetupOpenDeck rebuilds it whole; otherwise only discards and open-deck draws change it,
        /// so it matches the server only if those packets are handled in the order they arrive.
        /// </summary>
        private readonly Stack<Card> openDeckCards = new Stack<Card>();

        private readonly RummyGameData rummyGameData;
        /// <summary>
        /// Turn most recently started. It is null after UpdateGameInfo, so the first turn of a game
        /// resets no earlier seat.
        /// </summary>
        private ActiveTurnInfoData activeTurnData;

        private readonly Connection connection;
        private readonly IGuiService guiService;
        private readonly IServiceTime serviceTime;
        private readonly IServiceAudio serviceAudio;
        private readonly GlobalEventDispatcher eventDispatcher;

        /// <summary>
        /// Null until an EventTableJoined arrives; every handler that indexes SeatsData needs it to
        /// be set first.
        /// </summary>
        private TableData tableData;

        [Inject]
        public ServiceGame(GlobalEventDispatcher eventDispatcher, Connection connection, RummyGameData rummyGameData, IGuiService guiService,
                           IServiceAudio serviceAudio, IServiceTime serviceTime)
        {
            this.eventDispatcher = eventDispatcher;
            this.connection = connection;
            this.rummyGameData = rummyGameData;
            this.guiService = guiService;
            this.serviceAudio = serviceAudio;
            this.serviceTime = serviceTime;
        }

        /// <summary>
        /// Taken from the server's turn-start and full-game packets and exposed to callers;
        /// DrawCard does not check it before sending.
        /// </summary>
        public bool CanDrawFromOpenDeck { get; private set; }

        public void DrawCard(bool drawFromClosedDeck)
        {
            connection.SendPacket(new CM_CARD_DRAWN {gameId = rummyGameData.GameId.Data, isClosedDeck = drawFromClosedDeck});
        }

        public void SubmitFinishedHand(byte mySeatId)
        {
            // Valid only once some seat has declared. The first declaration goes through
            // SubmitFirstFinishedHand instead, which also carries the discarded card.
            Preconditions.CheckArgument(tableData.HasOneDeclaredSeat(), "Can only call submit finished hand when someone has already declared");
            connection.SendPacket(new CM_DECLARED {gameId = rummyGameData.GameId.Data});
        }

        public void SubmitFirstFinishedHand(byte mySeatId, ICard card)
        {
            // The opposite rule to SubmitFinishedHand: this is rejected when a seat has already
            // declared.
            Preconditions.CheckNotNullCondition(!tableData.HasOneDeclaredSeat(), "Can't call first finished hand when someone else has already declared!");
            connection.SendPacket(new CM_FIRST_DECLARE {discardedCard = (Card) card, gameId = rummyGameData.GameId.Data});
        }

        public void DiscardCard(ICard card)
        {
            connection.SendPacket(new CM_CARD_DISCARDED
                {gameId = rummyGameData.GameId.Data, card = (Card) card});
        }

        public void DropFromGame()
        {
            connection.SendPacket(new CM_DROP {gameId = rummyGameData.GameId.Data});
        }

        public void SendUpdatedGroups(params CardGroup[] cardGroups)
        {
            // Because the parameter is params, a call with no groups lands here and sends no
            // packet.
            if (cardGroups.Length == 0)
            {
                return;
            }

            connection.SendPacket(new CM_CHANGED_GROUP {cardGroups = cardGroups});
        }

        [EventListener]
        private void OnTableDataUpdated(EventTableJoined tableJoinedEvent)
        {
            // Keeps the joined table for all later seat lookups and pushes its config into the
            // shared game data.
            tableData = tableJoinedEvent.TableData;
            rummyGameData.UpdateTableConfig(tableJoinedEvent.TableData.Config);
        }

        [PacketListener]
        private void OnPlayerTimedOut(SM_REMOVED_FROM_TABLE_TIMEDOUT packet)
        {
            // Unlike the table handlers, this one waits for the lobby view. The EventTableTimeout
            // it broadcasts leaves SeatId at its default of 0, unlike the per-seat timeout in
            // OnGamerTimedOut.
            guiService.ExecuteWhenViewIsEnabled<ControllerLobby>(() =>
            {
                guiService.ShowGenericPopup(new PopupCommonMessageData
                {
                    Closable = true,
                    Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceGame_TimedOut),
                    ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonOk),
                    Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceGame_TimedOutTitle)
                });

                eventDispatcher.BroadcastEvent(new EventTableTimeout());
            });
        }

        [PacketListener]
        private void OnGameStartEvent(SM_GAME_START gameStartPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                UpdateGameInfo(gameStartPacket);
                // Only seats that are listed in the packet and are not empty become
                // WAITING_FOR_TURN; every other seat keeps its current state.
                foreach (var currentPlayerInRoundSeatIndex in gameStartPacket.gamersSeat)
                {
                    if (!tableData.SeatsData[currentPlayerInRoundSeatIndex].Data.IsEmpty)
                    {
                        tableData.SeatsData[currentPlayerInRoundSeatIndex].Data.GameData.State.Data = RummyGamerState.WAITING_FOR_TURN;
                    }
                }

                // Runs after UpdateGameInfo, so the started event carries the new dealer, wild
                // card and top open card.
                StartGame(true);
            });
        }

        [PacketListener]
        private void OnStartGameCountDown(SM_GAME_START_COUNTDOWN packet)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                eventDispatcher.BroadcastEvent(new EventStartGameCountdown {GameTimeStartMs = packet.time});
            });
        }

        [PacketListener]
        private void OnStartResumeGame(SM_FULL_GAME_INFO fullGameInfo)

        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                // Rebuilds a game joined part way through, in this order: deck first, then each
                // filled seat's state, then the game start, and last the turn or declaration
                // deadline.
                CanDrawFromOpenDeck = fullGameInfo.canPickFromOpenDeck;
                UpdateGameInfo(fullGameInfo);
                BroadcastOpenDeckUpdated();

                foreach (var tableSeatData in tableData.FilledSeats)
                {
                    // A filled seat with no entry in activeGamerStates is not in this game, so it
                    // waits for the next one. Matched seats take the server's state and points.
                    var gamerActiveGameState = fullGameInfo.activeGamerStates.FirstOrDefault(ags => ags.seatIndex == tableSeatData.Data.GameData.SeatId.Data);
                    if (gamerActiveGameState == null)
                    {
                        tableSeatData.Data.GameData.State.Data = RummyGamerState.WAITING_FOR_NEXT_GAME;
                    }
                    else
                    {
                        Debug.Log("Player game state: " + gamerActiveGameState.rummyGamerState);
                        tableSeatData.Data.GameData.State.Data = gamerActiveGameState.rummyGamerState;
                        tableSeatData.Data.GameData.Points.Data = gamerActiveGameState.points;
                    }
                }

                StartGame(false);

                // waitTime is the deadline of whichever phase is running: the declaration window
                // or the current seat's turn.
                var turnEndTime = serviceTime.GetLocalDateTime(fullGameInfo.waitTime);
                if (fullGameInfo.declarationPhaseInProgress)
                {
                    OnGameDeclared(turnEndTime);
                }
                else
                {
                    BroadcastStartTurn(new ActiveTurnInfoData
                    {
                        ActiveSeat = fullGameInfo.currentGamerSeat,
                        EndTurnLocalTime = turnEndTime
                    });
                }
            });
        }

        private void StartGame(bool newGame)
        {
            // NewGame is true from SM_GAME_START and false when resuming from SM_FULL_GAME_INFO.
            // OpenCard is null when the open deck is empty.
            eventDispatcher.BroadcastEvent(new EventGameStarted
            {
                NewGame = newGame,
                DealerSeatId = rummyGameData.DealerSeatId.Data,
                WildCard = rummyGameData.WildCard,
                OpenCard = openDeckCards.Count > 0 ? openDeckCards.Peek() : null
            });
        }

        private void UpdateGameInfo(IGameInfo gameInfo)
        {
            // Cleared so that BroadcastStartTurn does not reset a seat left over from the previous
            // game.
            activeTurnData = null;

            rummyGameData.UpdateGameInfo(gameInfo);
            SetupOpenDeck(gameInfo);
        }

        private void SetupOpenDeck(IGameInfo gameInfo)
        {
            openDeckCards.Clear();
            // Pushing in array order leaves the last OpenDeck element on top: for OpenDeck [A, B,
            // C] the shown card is C.
            for (var i = 0; i < gameInfo.OpenDeck.Length; i++)
            {
                openDeckCards.Push(gameInfo.OpenDeck[i]);
            }
            BroadcastOpenDeckUpdated();
        }

        [PacketListener]
        private void OnStartTurn(SM_TURN_START turnStartPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                CanDrawFromOpenDeck = turnStartPacket.canPickFromOpenDeck;
                BroadcastStartTurn(new ActiveTurnInfoData
                {
                    ActiveSeat = turnStartPacket.currentPlayerSeat,
                    EndTurnLocalTime = serviceTime.GetLocalDateTime(turnStartPacket.endTurnServerTime)
                });
            });
        }

        private void BroadcastStartTurn(ActiveTurnInfoData activeTurnData)
        {
            // The previous active seat goes back to WAITING_FOR_TURN unless it is the same seat or
            // has dropped. Example: seat 2 held the turn and seat 3 starts, so seat 2 becomes
            // WAITING_FOR_TURN and seat 3 ACTIVE_TURN. If seat 2 had dropped, it stays DROPPED.
            if (this.activeTurnData != null &&
                this.activeTurnData.ActiveSeat != activeTurnData.ActiveSeat &&
                tableData.SeatsData[this.activeTurnData.ActiveSeat].Data.GameData.State.Data != RummyGamerState.DROPPED)
            {
                tableData.SeatsData[this.activeTurnData.ActiveSeat].Data.GameData.State.Data = RummyGamerState.WAITING_FOR_TURN;
            }
            this.activeTurnData = activeTurnData;

            var tableSeatData = tableData.SeatsData[activeTurnData.ActiveSeat].Data;
            tableSeatData.GameData.State.Data = RummyGamerState.ACTIVE_TURN;

            // The seat's own notification goes out before the global EventPlayerTurn, whose
            // IsMyPlayer flag lets listeners react only to the local player's turn.
            tableSeatData.BroadcastStartTurn(activeTurnData);

            eventDispatcher.BroadcastEvent(new EventPlayerTurn
            {
                ActiveTurnInfo = activeTurnData,
                IsMyPlayer = tableSeatData.GameData.PlayerData.IsMyPlayer
            });
        }

        [PacketListener]
        private void OnStartDeclaredPhase(SM_DECLARATION_PHASE declaredPhasePacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                // The declaring seat becomes DECLARED. Of the other seats, only those in
                // WAITING_FOR_TURN move to DECLARATION with the converted deadline; dropped seats
                // and seats in any other state are left as they are.
                foreach (var tableSeatData in tableData.FilledSeats)
                {
                    var gameData = tableSeatData.Data.GameData;
                    if (gameData.SeatId.Data == declaredPhasePacket.seatId)
                    {
                        Debug.Log(gameData.PlayerData.PlayerInfoData.DisplayName + " started declaration phase");
                        Declared(declaredPhasePacket.seatId);
                    }
                    else
                    {
                        if (gameData.State.Data == RummyGamerState.WAITING_FOR_TURN)
                        {
                            gameData.EndDeclarationLocalTime.Data = serviceTime.GetLocalDateTime(declaredPhasePacket.endDeclarationPhaseServerTime);
                            gameData.State.Data = RummyGamerState.DECLARATION;
                        }
                    }
                }

                eventDispatcher.BroadcastEvent(new EventStartDeclarePhase());
            });
        }

        [PacketListener]
        private void OnDeclared(SM_DECLARED packet)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => Declared(packet.seatId));
        }

        private void Declared(int seatId)
        {
            var gameData = tableData.SeatsData[seatId].Data.GameData;
            gameData.State.Data = RummyGamerState.DECLARED;

            Debug.Log("On declared for " + gameData.PlayerData.PlayerInfoData.DisplayName);
        }

        private void OnGameDeclared(DateTime endLocalTime)
        {
            // Used when resuming into a declaration phase. Every occupied seat that is still
            // playing and has not yet declared gets the deadline and the DECLARATION state.
            foreach (var tableSeatData in tableData.SeatsData.Where(sd => !sd.Data.IsEmpty && sd.Data.GameData.IsPlayingGame && sd.Data.GameData.State.Data != RummyGamerState.DECLARED))
            {
                tableSeatData.Data.GameData.EndDeclarationLocalTime.Data = endLocalTime;
                tableSeatData.Data.GameData.State.Data = RummyGamerState.DECLARATION;
            }
        }

        private void BroadcastGamerDeclared(byte seatId)
        {
            tableData.SeatsData[seatId].Data.GameData.State.Data = RummyGamerState.DECLARED;
        }

        [PacketListener]
        private void OnGameResult(SM_SHOW_GAME_RESULT gameResultPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                // ResultPopupDisplayTimeMs is the gap from now to the server's display time. If
                // the converted time is 5 s after DateTime.Now the value is 5000; a time already
                // past gives a negative value.
                eventDispatcher.BroadcastEvent(new EventGameEnded
                {
                    GamerEndGameResults = CreateDeclaredResults(gameResultPacket.declaration),
                    ResultPopupDisplayTimeMs = (long)(serviceTime.GetLocalDateTime(gameResultPacket.gameResultDisplayTime) - DateTime.Now).TotalMilliseconds
                });
            });
        }

        [PacketListener]
        private void InsufficientBalance(SM_INSUFFICIENT_BAL packet)
        {
            // Only a confirm callback is passed, and it opens the in-app purchase popup.
            guiService.ShowConfirmationPopup(new PopupCommonConfirmationData
            {
                ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.InsufficientBalance_Confirm),
                Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.InsufficientBalance_Title),
                DeclineButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.InsufficientBalance_Reject),
                Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.InsufficientBalance_Message),
            }, () =>
            {
                guiService.OpenPopup<ControllerPopupIAP>();
            });

            // Go to lobby
            if (!guiService.IsViewOpen<ControllerLobby>())
            {
                // The lobby opens behind a loading view, and the loading status is fed the result
                // of opening the lobby. Nothing opens when the lobby is already showing.
                guiService
                    .OpenView<ControllerCommonLoading>(loadingController =>
                    {
                        loadingController.SetLoadingStatus(guiService.OpenView<ControllerLobby>(OnLoadedLobby));
                    });
            }
        }

        private void OnLoadedLobby(ControllerLobby obj)
        {
            // The banner ad handler may have no instance, so the main menu ad is enabled only when
            // one exists.
            if (BannerAdHandler.Instance != null)
            {
                BannerAdHandler.Instance.EnableMainMenuAd();
            }
        }

        private GamerEndGameResult[] CreateDeclaredResults(PlayerGameResult[] declaredPackets)
        {
            // Empty seats are skipped, so the result array can be shorter than the packet. Each
            // kept seat also gets its final hand and points written back.
            var results = new List<GamerEndGameResult>();
            for (var i = 0; i < declaredPackets.Length; i++)
            {
                var declaredPacket = declaredPackets[i];
                var tableSeatData = tableData.SeatsData[declaredPacket.seatId].Data;
                if (!tableSeatData.IsEmpty)
                {
                    tableSeatData.GameData.HandData.Data = declaredPacket.playerHand;
                    tableSeatData.GameData.Points.Data = declaredPacket.points;

                    results.Add(new GamerEndGameResult
                    {
                        TableSeatData = tableSeatData,
                        Winnings = declaredPacket.winnings,
                        Points = declaredPacket.points
                    });
                }
            }
            return results.ToArray();
        }

        [PacketListener]
        private void OnReceivedHand(SM_GAMER_HAND gamerHand)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                BroadcastHandUpdate(gamerHand.seatId, gamerHand.hand);
            });
        }

        /// <summary>
        /// The hand replaces the seat's HandData as a whole; no event is broadcast from this
        /// method.
        /// </summary>
        private void BroadcastHandUpdate(byte seatIndex, Hand hand)
        {
            foreach (var cardGroup in hand.cardGroups)
            {
                Debug.Log(cardGroup.ToString());
            }

            tableData.SeatsData[seatIndex].Data.GameData.HandData.Data = hand;
        }

        [PacketListener]
        private void OnGamerDrawnCard(SM_GAMER_DRAWN_CARD gamerDrawnCardPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                // The select sound plays for a draw by any seat, before the deck events go out.
                serviceAudio.PlaySelectCardSound();

                BroadcastGamerDrawnCard(gamerDrawnCardPacket.seatId, gamerDrawnCardPacket.closedDeck);
            });
        }

        private void BroadcastGamerDrawnCard(byte seatIndex, bool drawnFromClosedDeck)
        {
            // A closed-deck draw leaves the local open deck untouched; only open-deck draws pop
            // it.
            if (drawnFromClosedDeck)
            {
                eventDispatcher.BroadcastEvent(new EventDrawnCardFromClosedDeck {SeatIndex = seatIndex});
            }
            else
            {
                // Relies on the local stack still holding the card the server says was taken;
                // Stack.Pop throws on an empty stack.
                var drawnCard = openDeckCards.Pop();
                Debug.Log("#discard Card drawn from open deck: " + drawnCard);

                // The next shown card, or null when this draw emptied the pile.
                var newCard = openDeckCards.Count == 0 ? null : openDeckCards.Peek();
                Debug.Log("#discard Next card on open deck: " + newCard);

                eventDispatcher.BroadcastEvent(new EventDrawnCardFromOpenDeck {SeatIndex = seatIndex, NewShownOpenCard = newCard});
                BroadcastOpenDeckUpdated();
            }
        }

        [PacketListener]
        private void OnPlayerDrawnCard(SM_SEND_MY_DRAWN_CARD myDrawnCardPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                // Only the local player receives the actual drawn card. It is forwarded as an
                // event without touching seat data.
                BroadcastMyPlayerDrawnCard(myDrawnCardPacket.card);
            });
        }

        private void BroadcastMyPlayerDrawnCard(GroupedCard drawnCard)
        {
            eventDispatcher.BroadcastEvent(new EventReceivedMyDrawnCard {Card = drawnCard});
        }

        [PacketListener]
        private void OnMyPlayerDrawnCard(SM_CARD_DRAW_NOT_ALLOWED onInvalidCardDrawn)
        {
            // Only logged; no state is changed or rolled back here.
            Debug.LogError("An error drawing a cardDiscarded has been thrown! Make sure you check for this error and why it was not possible to pull the cardDiscarded.  Add client side perdiction!");
        }

        [PacketListener]
        private void OnDiscardCard(SM_CARD_DISCARDED packet)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                // When finishDeck is set, the card is not pushed onto the open deck and no discard
                // event is raised.
                if (!packet.finishDeck)
                {
                    BroadcastCardDiscarded(packet.seatId, packet.discardedCard);
                }
            });
        }

        private void BroadcastCardDiscarded(byte discarderSeatId, Card cardDiscarded)
        {
            // Pushing makes the discarded card the new top, so a following open-deck draw pops
            // exactly this card.
            openDeckCards.Push(cardDiscarded);
            Debug.Log("#discard card discarded to open deck: " + cardDiscarded);

            eventDispatcher.BroadcastEvent(new EventCardDiscarded {DiscarderSeatIndex = discarderSeatId, CardDiscarded = cardDiscarded});
            BroadcastOpenDeckUpdated();

            // The discard ends the seat's turn locally, ahead of the next SM_TURN_START.
            tableData.SeatsData[discarderSeatId].Data.GameData.State.Data = RummyGamerState.WAITING_FOR_TURN;
        }

        private void BroadcastOpenDeckUpdated()
        {
            // Stack enumeration runs from the top down, so the array starts with the shown card:
            // OpenDeck [A, B, C] is broadcast as [C, B, A].
            eventDispatcher.BroadcastEvent(new EventOpenDeckUpdated {OpenDeck = openDeckCards.Cast<ICard>().ToArray()});
        }

        [PacketListener]
        private void OnGamerTimedOut(SM_TIMED_OUT timedOutPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                // A per-seat timeout counts as a drop for seat state, but it is announced with an
                // EventTableTimeout that carries the seat.
                BroadcastGamerDropped(timedOutPacket.seatId);
                eventDispatcher.BroadcastEvent(new EventTableTimeout {SeatId = timedOutPacket.seatId});
            });
        }

        [PacketListener]
        private void OnGamerDropped(SM_PLAYER_DROPPED droppedPacket)
        {
            guiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() =>
            {
                BroadcastGamerDropped(droppedPacket.seatId);
                eventDispatcher.BroadcastEvent(new EventTableDropped {SeatId = droppedPacket.seatId});
            });
        }

        /// <summary>
        /// BroadcastStartTurn never resets a DROPPED seat when the turn passes on from it.
        /// </summary>
        private void BroadcastGamerDropped(byte seatId)
        {
            tableData.SeatsData[seatId].Data.GameData.State.Data = RummyGamerState.DROPPED;
        }
    }
}
