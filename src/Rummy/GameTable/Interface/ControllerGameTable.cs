/*
 * Runs the rummy game table screen. It wires the view's buttons and deck drag areas to game
 * actions, and reacts to table, turn, hand, draw, discard, drop and request events. It keeps the
 * deck, hand and player sub-controllers in step with those events. Most event work is passed to
 * GuiService.ExecuteWhenViewIsEnabled rather than run directly. Several handlers share per-turn
 * state: hasDrawnCardForTurn, the drag flags and the finish-popup flag. Most handlers read
 * tableData, which is first set when a table is joined. A turn runs in this order: draw from the
 * closed or open deck, then discard one selected card or finish with it, and later submit the hand
 * when the declaration phase starts.
 */
using System;
using System.Linq;
using CmnTools.Suice;
using BranoVex.Analytics;
using BranoVex.Audio;
using BranoVex.CardGame.Model;
using BranoVex.Chat;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.InviteFriend;
using BranoVex.Interface;
using BranoVex.Interface.BackManager;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Common.PopupMenu;
using BranoVex.Interface.Common.Util;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Network;
using Calleza.Packets;
using Rummy;
using Rummy.GameState;
using Rummy.GameState.Event;
using Rummy.GameState.Model;
using Rummy.GameTable.Event;
using Rummy.GameTable.Interface.Player;
using Rummy.GameTable.Interface.PlayingDeck;
using Rummy.GameTable.Model;
using Rummy.Interface;
using Rummy.Interface.Views;
using Rummy.Player.Model;
using Rummy.PopupChat.Interface;
using Rummy.PopupDiscard.Interface;
using Rummy.PopupGameInfo.Interface;
using Rummy.PopupGameRequest;
using Rummy.PopupGameRequest.Event;
using Rummy.PopupGameRequest.Interface;
using Rummy.PopupIAP.Interface;
using Rummy.PopupProfile;
using Rummy.PopupSetting.Interface;
using Rummy.Theme.Interface;
using UnityEngine;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.BannerAds;


namespace Rummy.GameTable.Interface {
    /// <summary>
    /// Client View Controller for the PlayingTableController View.
    /// </summary>
    [Singleton]
    public class ControllerGameTable : GuiViewController, IBackButtonHandler {
        private readonly Connection connection;
        private readonly IServiceChat serviceChat;
        private readonly IServiceGame serviceGame;
        private readonly MyPlayerData myPlayerData;
        private readonly WidgetDepthTool depthTool;
        private readonly IServiceAudio serviceAudio;
        private readonly RummyGameData rummyGameData;
        private readonly IServiceFriend serviceFriend;
        private readonly UnityTaskManager taskManager;
        private readonly PoolManagerPlayingCard poolCard;
        private readonly ServiceGameTableHand serviceHand;
        private readonly AnalyticsManager analyticsManager;
        private readonly RummyServiceProfile serviceProfile;
        private readonly IServiceGameRequest serviceRequest;
        private readonly IServiceGameTable serviceGameTable;
        private readonly PoolManagerPlayingCardGroup poolCardGroup;
        private readonly IServiceDragPlayingCard serviceDragPlayingCard;
        private readonly ServiceRummyGameNotification serviceNotification;
        private readonly IManagerSelectPlayingCard managerSelectPlayingCard;

        /// <summary>
        /// Created in SetupInterface, so these are default until the view is set up; every handler
        /// that uses them expects setup to have run.
        /// </summary>
        private ControllerRummyDeck rummyDeck = default(ControllerRummyDeck);
        private ControllerRummyHand rummyHand = default(ControllerRummyHand);
        private RummyPlayers rummyPlayers = default(RummyPlayers);

        /// <summary>
        /// Set only when a discard request came from dragging a card. HandleDiscardCard reads it to
        /// tell the drag service and the deck animation that the discard was a drag, then resets it
        /// to false.
        /// </summary>
        private bool cardDiscardedWithDragging;
        /// <summary>
        /// The main per-turn gate. While false, the player may draw or drop. While true, the player
        /// may discard or finish. It is set on a local draw request or a draw event during my
        /// active turn. It is cleared when a discard is requested or confirmed, and it is
        /// recomputed from the hand size on every new-hand event.
        /// </summary>
        private bool hasDrawnCardForTurn = false;
        /// <summary>
        /// True while the finish confirmation popup is open, so OnMyPlayerStateUpdated knows to
        /// close it when the turn ends.
        /// </summary>
        private bool finishConfirmationPopupActive;
        /// <summary>
        /// The joined table's data, replaced through SetTableData on each table join; almost every
        /// handler dereferences its MyPlayerSeatData.
        /// </summary>
        private TableData tableData = default(TableData);
        /// <summary>
        /// The card being finished by dragging it onto the finish deck. It is filled by
        /// HandleFinishGameAfterDragging and read by OnConfirmGameFinishOnDrag when the
        /// confirmation is accepted.
        /// </summary>
        private ICard draggedCard;

        /// <summary>
        /// Only stores the injected services; no view work happens here, because the view is not
        /// yet available.
        /// </summary>
        [Inject]
        public ControllerGameTable(IGuiService guiService, IServiceGame serviceGame, WidgetDepthTool depthTool,
            UnityTaskManager taskManager, IServiceChat serviceChat, IServiceFriend serviceFriend,
            IServiceGameTable serviceGameTable, IServiceGameRequest serviceRequest,
            ServiceRummyGameNotification serviceNotification, ServiceGameTableHand serviceHand,
            PoolManagerPlayingCard poolCard, PoolManagerPlayingCardGroup poolCardGroup,
            IManagerSelectPlayingCard managerSelectPlayingCard, IServiceDragPlayingCard serviceDragPlayingCard,
            AnalyticsManager analyticsManager, RummyGameData rummyGameData, IServiceAudio serviceAudio,
            RummyServiceProfile serviceProfile,
            Connection connection) : base(guiService) {
            this.connection = connection;
            this.poolCard = poolCard;
            this.depthTool = depthTool;
            this.taskManager = taskManager;
            this.serviceChat = serviceChat;
            this.serviceFriend = serviceFriend;
            this.serviceHand = serviceHand;
            this.serviceGame = serviceGame;
            this.poolCardGroup = poolCardGroup;
            this.serviceRequest = serviceRequest;
            this.analyticsManager = analyticsManager;
            this.rummyGameData = rummyGameData;
            this.serviceGameTable = serviceGameTable;
            this.serviceNotification = serviceNotification;
            this.managerSelectPlayingCard = managerSelectPlayingCard;
            this.serviceDragPlayingCard = serviceDragPlayingCard;
            this.serviceAudio = serviceAudio;
            this.serviceProfile = serviceProfile;
        }

        /// <summary>
        /// Binds each view button to its handler. The two drag listeners react when a dragged card
        /// enters the open deck area or the finish deck area.
        /// </summary>
        protected override void RegisterClickHandler() {
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonIAP)
                .Register(this.MenuIAP);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonMenu)
                .Register(this.MenuMenu);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonChat)
                .Register(this.MenuChat);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonTableInfo)
                .Register(this.MenuTableInfo);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonDiscard)
                .Register(this.MenuDiscardedCards);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonTheme)
                .Register(this.MenuTheme);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameDone)
                .Register(this.GameDone);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameDrop).Register(this.GameDrop);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ElementButtonSort)
                .Register(this.GameSort);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameClear)
                .Register(this.GameClear);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameGroup)
                .Register(this.GameGroup);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameFinish)
                .Register(this.GameFinish);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameDiscard)
                .Register(this.GameDiscard);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ElementButtonDeckOpen)
                .Register(this.GameDeckOpen);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ElementButtonDeckClosed)
                .Register(this.GameDeckClosed);
            this.View.GetElement<IElementButton>(ElementsViewGameTable.ElementButtonRequest)
                .Register(this.GameShowRequestWindow);
            this.View.GetElement<IElementDraggedItemListener>(ElementsViewGameTable.ElementDeckOpenDragListener)
                .RegisterDraggedItemEnteredListener(this.OpenDeckDraggedItemListener);
            this.View.GetElement<IElementDraggedItemListener>(ElementsViewGameTable.ElementDeckFinishDragListener)
                .RegisterDraggedItemEnteredListener(this.FinishDeckDraggedItemListener);
        }

        /// <summary>
        /// Order matters: SetupPlayer must run before SetupDecks because ControllerRummyDeck
        /// receives rummyPlayers. The request button starts hidden until UpdateRequestButton finds
        /// pending requests.
        /// </summary>
        protected override void SetupInterface() {
            this.SetupPlayer();
            this.SetupHand();
            this.SetupDecks();
            this.HideRequestButton();
        }

        private void SetupPlayer() {
            this.rummyPlayers = new RummyPlayers(this.GuiService, this.serviceProfile, taskManager, serviceFriend);
            // The local player's seat view comes first, followed by three other seat views in
            // fixed order.
            this.rummyPlayers.Initialize(View.GetSubView(ElementsViewGameTable.PlayerUser),
                new[] { View.GetSubView(ElementsViewGameTable.DynamicPlayerGame0),
                View.GetSubView(ElementsViewGameTable.DynamicPlayerGame1),
                View.GetSubView(ElementsViewGameTable.DynamicPlayerGame2) });
        }

        private void SetupDecks() {
            rummyDeck = new ControllerRummyDeck(GuiService, depthTool, poolCard, rummyPlayers, serviceAudio);
            rummyDeck.Initialize(View.GetSubView(ElementsViewGameTable.DynamicDeckClose),
                View.GetSubView(ElementsViewGameTable.DynamicDeckOpen),
                View.GetSubView(ElementsViewGameTable.DynamicDeckFinish));

            // The anchors are passed as the open deck element, the draw anchor for my player, and
            // then one anchor per seat, with my player first and the three game seats after. This
            // mirrors the order of the seat views given in SetupPlayer.
            rummyDeck.SetupAnchors(View.GetElement(ElementsViewGameTable.DynamicDeckOpen),
                View.GetElement(ElementsViewGameTable.ElementAnchorDeckMyPlayerDraw),
                new[] { View.GetElement(ElementsViewGameTable.ElementAnchorDeckMyPlayer),
                View.GetElement(ElementsViewGameTable.ElementAnchorDeckPlayerGame0),
                View.GetElement(ElementsViewGameTable.ElementAnchorDeckPlayerGame1),
                View.GetElement(ElementsViewGameTable.ElementAnchorDeckPlayerGame2) });
        }

        private void SetupHand() {
            rummyHand = new ControllerRummyHand(poolCardGroup,
                View.GetElement(ElementsViewGameTable.ElementWidgetHand));
            rummyHand.IsCenterHandOnUpdate = true;
        }

        /// <summary>
        /// Looks the element up on every access rather than caching it.
        /// </summary>
        private IElementButton buttonRequest {
            get { return View.GetElement<IElementButton>(ElementsViewGameTable.ElementButtonRequest); }
        }

        private IElementLabel labelRequest {
            get { return View.GetElement<IElementLabel>(ElementsViewGameTable.ElementLabelRequest); }
        }

        private void GameShowRequestWindow(GuiElement el) {
            GuiService.OpenPopup<ControllerPopupRequest>();
        }

        /// <summary>
        /// This and the three handlers below it all refresh the request button whenever a friend or
        /// game request arrives or is answered.
        /// </summary>
        [EventListener]
        private void HandleNewFriendRequest(BranoVex.Friend.Event.EventReceivedFriendRequest evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => { UpdateRequestButton(); });
        }

        [EventListener]
        private void HandleNewGameRequest(EventReceivedGameRequest evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => { UpdateRequestButton(); });
        }

        [EventListener]
        private void HandleRespondedGameRequest(EventRespondedGameRequest evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => { UpdateRequestButton(); });
        }

        [EventListener]
        private void HandleRespondedFriendRequest(BranoVex.Friend.Event.EventRespondedFriendRequest evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => { UpdateRequestButton(); });
        }

        /// <summary>
        /// Shows a combined count of game and friend requests. For example, 2 game requests and 1
        /// friend request set the label to 3. The label is written only when a request exists; with
        /// none, the button is hidden and the old text is left as it was. When a banner ad handler
        /// exists, it is asked to enable the ad after 1.
        /// </summary>
        public void UpdateRequestButton() {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                if (IsRequestAvailable()) {
                    var requestCount = serviceRequest.Count + serviceFriend.RequestCount;
                    labelRequest.SetText(requestCount);
                }

                buttonRequest.SetActive(IsRequestAvailable());

                if (BannerAdHandler.Instance != null) {
                    BannerAdHandler.Instance.EnableAdAfter(1);
                }
            });
        }

        /// <summary>
        /// Hides the RequestButton.
        /// </summary>
        private void HideRequestButton() {
            this.buttonRequest.SetActive(false);
        }

        private bool IsRequestAvailable() {
            // True when at least one of the two services still has a pending request.
            return !serviceRequest.HasNoRequests() || !serviceFriend.HasNoRequests();
        }

        private void MenuIAP(GuiElement el) {
            this.GuiService.OpenPopup<ControllerPopupIAP>();
        }

        private void MenuTableInfo(GuiElement el) {
            this.GuiService.OpenPopup<ControllerPopupGameInfo>();
        }

        private void MenuMenu(GuiElement el) {
            this.GuiService.OpenPopup<ControllerCommonPopupMenu>();
        }

        /// <summary>
        /// With chat switched off, a confirmation popup is shown instead, and accepting it opens
        /// the settings popup.
        /// </summary>
        private void MenuChat(GuiElement el) {
            if (serviceChat.IsChatOn) {
                GuiService.OpenPopup<ControllerPopupChat>();
            }
            else {
                var data = new PopupCommonConfirmationData() {
                    Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Chat_Message),
                    Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Chat_MessageTitle),
                    ConfirmButton =
                        GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Chat_ButtonConfirm),
                    DeclineButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Chat_ButtonDeny),
                };

                GuiService.ShowConfirmationPopup(data, () => { GuiService.OpenPopup<ControllerPopupSetting>(); });
            }
        }

        private void MenuTheme(GuiElement el) {
            GuiService.OpenPopup<ControllerPopupChangeTheme>();
        }

        private void MenuDiscardedCards(GuiElement el) {
            GuiService.OpenPopup<ControllerPopupDiscardPlayingCard>();
        }

        [EventListener]
        private void OnJoinedTable(EventTableJoined joinedTableEvent) {
            // Resets the table before anything else. ResetGame clears players, end-of-game buttons
            // and decks. ClearHand empties both the hand view and serviceHand. Seats are then
            // filled from the new table data. SetTableData must run before the later handlers,
            // because they read tableData. All buttons start disabled, and the next turn or
            // selection event turns the right ones back on.
            this.GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                ResetGame();
                ClearHand();
                this.rummyPlayers.ClearTimers();
                rummyPlayers.PopulateSeatData(joinedTableEvent.TableData.SeatsData,
                    joinedTableEvent.TableData.Config.gameType);
                SetTableData(joinedTableEvent.TableData);
                DisableAllButtons();
                UpdateRequestButton();
            });

            // Unlike the block above, this runs immediately rather than being deferred. It
            // subscribes to the state of my seat on the joined table, and each join event adds
            // another subscription.
            joinedTableEvent.TableData.MyPlayerSeatData.Data.GameData.State.OnUpdatedEvent +=
                OnMyPlayerStateUpdated;
        }

        /// <summary>
        /// Turns off every gameplay button: done, sort, discard and finish, group, clear and drop.
        /// </summary>
        private void DisableAllButtons() {
            SetDoneButtonActive(false);
            SetSortButtonActive(false);
            SetDiscardFinishButtonsActive(false);
            SetGroupButtonActive(false);
            SetClearButtonActive(false);
            SetDroppedButtonActive(false);
        }

        private void OnMyPlayerStateUpdated(RummyGamerState gamerState) {
            // Once my state leaves ACTIVE_TURN while the finish confirmation is open, for example
            // after a timeout, the popup is closed so the player cannot confirm a finish for a
            // turn that has ended.
            if (finishConfirmationPopupActive && gamerState != RummyGamerState.ACTIVE_TURN) {
                Debug.Log("dismissing common popup confirmation: " + gamerState);
                GuiService.ClosePopup<ControllerCommonPopupConfirmation>();
            }
        }


        [EventListener]
        private void HandleGameStartedEvent(EventGameStarted evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                Debug.Log("Handle Game Start Event");
                SetDoneButtonActive(false);
                // The deck receives the open card, the wild card, the number of filled seats and
                // whether this is a new game, so it can lay out the start of the game.
                rummyDeck.OnGameStartEvent(evt.OpenCard, evt.WildCard, tableData.FilledSeats, evt.NewGame);

                analyticsManager.ReportGameStarted();
            });
        }

        [EventListener]
        private void HandlePlayerTurnEvent(EventPlayerTurn evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                // Stops any running show-hand tween and card dealing first, so the hand and deck
                // are in their final state when the turn begins.
                rummyHand.CancelTweenShowHand();
                rummyDeck.CancelDealingCards();

                // Sort stays hidden while my seat waits for the next game. Otherwise
                // CheckSortButton applies its usual rules.
                if (tableData.MyPlayerSeatData.Data.GameData.State.Data !=
                    RummyGamerState.WAITING_FOR_NEXT_GAME) {
                    CheckSortButton();
                }
                else {
                    SetSortButtonActive(false);
                }

                // Drop can be offered only on my own turn. On another player's turn, drop, discard
                // and finish are all hidden.
                if (evt.IsMyPlayer) {
                    CheckDropButton();
                }
                else {
                    SetDroppedButtonActive(false);
                    SetDiscardFinishButtonsActive(false);
                }
            });
        }

        [EventListener]
        private void HandleNewHandUpdatedEvent(Rummy.GameTable.Interface.PlayingCard.Event.EventNewHand newHandEvent) {
            // A hand without a drawn card holds 13 cards. Groups of 3+4+3+4 give 14, which means a
            // card has been drawn this turn and sets the flag to true, while a total of 13 sets it
            // to false.
            hasDrawnCardForTurn = newHandEvent.CardGroups.Sum(cg => cg.cards.Length) != 13;

            // When the incoming groups equal those already shown, nothing is redrawn; only the
            // drawn-card flag above is updated.
            if (!rummyHand.EqualsCardGroups(newHandEvent.CardGroups)) {
                GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                    Debug.Log("#dropbutton Receive New hand Event");
                    //Can drop of my hand is not dropped already
                    // we check if DROP Event receives after hand event
                    // because no group will receive with DROP event.
                    if (tableData.MyPlayerSeatData.Data.GameData.State.Data != RummyGamerState.DROPPED) {
                        // The hand is cleared and rebuilt only while my seat is not DROPPED, so a
                        // hand event that arrives after a drop does not bring the cards back.
                        ClearHandView();

                        // Shows the hand at once when dealing was cancelled, or when the stored
                        // game and hand ids match the current ones and my player is playing. This
                        // applies, for example, when the same hand arrives again. Otherwise the
                        // hand is shown with the deal animation.
                        if ((rummyDeck.IsCancelDealingCards || IsSameGameAndHandId()) &&
                            tableData.MyPlayerSeatData.Data.IsPlaying) {
                            this.rummyHand.AddGroups(newHandEvent.CardGroups);
                            this.rummyHand.ShowHand();
                        }
                        else {
                            rummyHand.AddGroups(newHandEvent.CardGroups);
                            rummyHand.ShowHandWithAnim(0.5f, 3000);
                        }

                        // Records the current ids so that a later hand event for the same game and
                        // hand takes the instant path above.
                        SetGameAndHandId(rummyGameData.HandId.Data, rummyGameData.GameId.Data);
                    }
                });
            }
        }

        /// <summary>
        /// The parameter order is hand id first, then game id, which matches the call above.
        /// </summary>
        private void SetGameAndHandId(object handId, object gameId) {
            PlayerPrefs.SetString("lastHandIdKey", handId.ToString());
            PlayerPrefs.SetString("lastGameIdKey", gameId.ToString());
        }

        private bool IsSameGameAndHandId() {
            // A missing key reads as "0". The game id is compared as a string, and the hand id is
            // parsed as a long and compared with HandId.Data.
            return PlayerPrefs.GetString("lastGameIdKey", 0.ToString()) == rummyGameData.GameId.Data.ToString()
                   && long.Parse(PlayerPrefs.GetString("lastHandIdKey", 0.ToString())) == rummyGameData.HandId.Data;
        }

        /// <summary>
        /// hide cards and make it empty
        /// </summary>
        private void ClearHandView() {
            // Hides the cards first, then drops the selection and the groups, so nothing selected
            // remains that refers to removed groups.
            this.rummyHand.HideHand();
            this.rummyHand.ClearSelected();
            this.rummyHand.ClearGroups();
        }


        /// <summary>
        /// hide cards and make it empty with animation
        /// </summary>
        private void ClearHandViewWithAnim() {
            // The selection and groups are cleared only in the callback after the 0.3 hide
            // animation, so the cards stay visible while they fade out.
            this.rummyHand.HideHandWithAnim(0.3f, () => {
                this.rummyHand.ClearSelected();
                this.rummyHand.ClearGroups();
            });
        }


        [EventListener]
        private void HandleStartGameCountdown(EventStartGameCountdown evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                finishConfirmationPopupActive = false;
                rummyPlayers.ResetStatus();
                SetDoneButtonActive(false);
                rummyDeck.ClearAllDecks();
            });
        }

        [EventListener]
        private void OnDeclarationEvent(EventStartDeclarePhase evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                // Acts only when my seat is in DECLARATION. In that case only the done button is
                // shown, for submitting the hand, and discard, sort and finish are hidden.
                if (tableData.MyPlayerSeatData.Data.GameData.State.Data == RummyGamerState.DECLARATION) {
                    SetButtonDiscardActive(false);
                    SetSortButtonActive(false);
                    SetDoneButtonActive(true);
                    SetDiscardFinishButtonsActive(false);
                }
            });
        }

        [EventListener]
        private void HandleGameEndedEvent(EventGameEnded evt) {
            // The hand is cleared with an animation here, whereas OnJoinedTable clears it
            // instantly.
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                ResetGame();
                ClearHandViewWithAnim();
            });
        }

        /// <summary>
        /// Also called on table join, so analytics report results shown on each join as well as at
        /// game end.
        /// </summary>
        private void ResetGame() {
            ResetPlayers();
            DisableGameEndButtons();
            rummyDeck.ClearAllDecks();

            analyticsManager.ReportGameResultsShown();
        }

        private void ResetPlayers() {
            this.rummyPlayers.ClearTimers();
            this.rummyPlayers.ShowDisplayName();
        }

        private void DisableGameEndButtons() {
            SetDoneButtonActive(false);
            SetSortButtonActive(false);
            SetDroppedButtonActive(false);
        }

        //********************* HAND GROUP SORT ACTIONS *********************

        private void GameGroup(GuiElement el) {
            // Groups the selected cards in serviceHand and sends the new grouping to the server.
            // The hand view is not touched here; it changes through the card-group event handlers
            // below.
            serviceHand.GroupCards();
            SendUpdatedGroups();
        }

        private void SendUpdatedGroups() {
            serviceGame.SendUpdatedGroups(serviceHand.GetCardGroups());
        }

        private void SetGroupButtonActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameGroup)
                .SetActive(active);
        }

        [EventListener]
        private void HandleCreatedCardGroupEvent(Rummy.GameTable.Interface.PlayingCard.Event.EventCreatedCardGroup evt) {
            // Hides the hand, adds the new group and shows the hand again, so the layout is
            // rebuilt with the added group.
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                this.rummyHand.HideHand();
                this.rummyHand.AddGroup(evt.CardGroup, true);
                this.rummyHand.ShowHand();
            });
        }

        [EventListener]
        private void HandleUpdatedCardGroupEvent(Rummy.GameTable.Interface.PlayingCard.Event.EventUpdatedCardGroup evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                this.rummyHand.UpdateGroup(evt.CardGroup.groupId, evt.CardGroup);
            });
        }

        [EventListener]
        private void HandleRemovedCardGroupEvent(Rummy.GameTable.Interface.PlayingCard.Event.EventRemovedCardGroup evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                rummyHand.RemoveGroup(evt.CardGroup.groupId, true);
            });
        }

        //********************* HAND SORT ACTIONS ********************* 

        private void GameSort(GuiElement el) {
            // Does nothing without internet reachability. Otherwise it sorts the hand, sends the
            // sorted groups, and marks sort as used for this game and hand, which keeps the button
            // hidden for the rest of the hand.
            if (this.connection.HasInternetReachability) {
                this.rummyHand.HideHand();
                this.serviceHand.Sort();
                this.serviceGame.SendUpdatedGroups(this.serviceHand.GetCardGroups());
                this.SetSortIsPressed();
                this.rummyHand.ShowHand();
            }
        }

        private void CheckSortButton() {
            // Sort is offered only when no card is selected, sort has not been used for this game
            // and hand, and my seat has neither dropped nor declared.
            SetSortButtonActive(managerSelectPlayingCard.Count == 0 && !IsSortPressed() &&
                                !tableData.MyPlayerSeatData.Data.IsDropped
                                && !tableData.MyPlayerSeatData.Data.IsDeclared);
        }

        private void SetSortButtonActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ElementButtonSort)
                .SetActive(active);
        }

        private void SetSortIsPressed() {
            // Stores a game-hand string under sortPressedKey, and IsSortPressed compares against
            // this value. The button is hidden at once.
            PlayerPrefs.SetString("sortPressedKey",
                $"{this.rummyGameData.GameId}-{this.rummyGameData.HandId}");
            this.SetSortButtonActive(false);
        }

        private bool IsSortPressed() {
            // For game 12 and hand 3 this builds "12-3". The "0" default for a missing key
            // contains no hyphen, so it never matches.
            return $"{this.rummyGameData.GameId.Data}-{this.rummyGameData.HandId.Data}" ==
                   PlayerPrefs.GetString("sortPressedKey", 0.ToString());
        }

        //********************* HAND CLEAR ACTIONS ********************* 

        private void GameClear(GuiElement el = null) {
            UnselectCards();
        }

        private void SetClearButtonActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameClear)
                .SetActive(active);
        }

        private void UnselectCards() {
            this.rummyHand.ClearSelected();
        }

        //********************* HAND DONE ACTIONS ********************* 

        private void SetDoneButtonActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameDone)
                .SetActive(active);
        }

        /// <summary>
        /// Submits my seat's finished hand during the declaration phase. HandSubmitted then sends
        /// the groups, moves the deck and clears the hand, and the done button is hidden.
        /// </summary>
        private void GameDone(GuiElement el) {
            this.serviceGame.SubmitFinishedHand(tableData.MyPlayerSeatData.Data.SeatId);
            HandSubmitted();
            SetDoneButtonActive(false);
        }


        //********************* DISCARD AND FINISH ACTIONS ********************* 

        private void SetButtonFinishActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameFinish)
                .SetActive(active);
        }

        private void GameFinish(GuiElement el) {
            // Finishing needs exactly one selected card, which is the card placed on the finish
            // deck; with any other count the tap is ignored.
            if (managerSelectPlayingCard.Count == 1) {
                ShowGameFinishConfirmation(OnConfirmGameFinishOnClick);
            }
        }

        private void OnConfirmGameFinishOnClick() {
            OnConfirmGameFinish(serviceHand.GetSelectedCard());
        }

        private void OnConfirmGameFinishOnDrag() {
            OnConfirmGameFinish(draggedCard);
        }

        /// <summary>
        /// The flag is set after the popup is requested, so OnMyPlayerStateUpdated can close this
        /// popup if the turn ends before the player answers.
        /// </summary>
        private void ShowGameFinishConfirmation(Action onConfirmGameFinish) {
            GuiService.ShowConfirmationPopup(new PopupCommonConfirmationData() {
                Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_FinishConfirmation_Message),
                Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_FinishConfirmation_MessageTitle),
                ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonYes),
                DeclineButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonNo)
            }, onConfirmGameFinish, true);
            finishConfirmationPopupActive = true;
        }

        /// <summary>
        /// Sends the first finish request with my seat and the chosen card, then hides discard,
        /// finish, drop and sort, since none of them apply after finishing.
        /// </summary>
        private void OnConfirmGameFinish(ICard selectedCard) {
            finishConfirmationPopupActive = false;
            serviceGame.SubmitFirstFinishedHand(tableData.MyPlayerSeatData.Data.SeatId, selectedCard);
            HandSubmitted();
            SetDiscardFinishButtonsActive(false);
            SetDroppedButtonActive(false);
            SetSortButtonActive(false);
        }

        /// <summary>
        /// The groups are sent before ClearHand, because SendUpdatedGroups reads serviceHand, which
        /// ClearHand cleans up. The deck discards the finished deck at my seat's index. The hide
        /// animation is started, but the data is cleared at once, without waiting for the
        /// animation's callback.
        /// </summary>
        private void HandSubmitted() {
            SendUpdatedGroups();
            rummyDeck.DiscardFinishedDeck(rummyPlayers.GetSeatIndexById(tableData.MyPlayerSeatData.Data.SeatId));
            rummyHand.HideHandWithAnim(0.3f, null);
            ClearHand();
        }

        /// <summary>
        /// Clears both the hand view and serviceHand at once, without animation.
        /// </summary>
        private void ClearHand() {
            rummyHand.ClearSelected();
            rummyHand.ClearGroups();
            serviceHand.CleanUp();
        }

        /// <summary>
        /// Clear hand with animation and remove group cards.
        /// </summary>
        private void ClearHandWithAnim() {
            // Same clearing as ClearHand, but run only after the 0.3 hide animation completes.
            rummyHand.HideHandWithAnim(0.3f, () => {
                rummyHand.ClearSelected();
                rummyHand.ClearGroups();
                serviceHand.CleanUp();
            });
        }

        //********************* DROP ACTIONS ********************* 
        private void GameDrop(GuiElement el) {
            // The final groups are sent before the drop request. The hand itself is cleared later,
            // in ServerOnDrop, when the server reports the drop.
            this.SendUpdatedGroups();
            this.serviceGame.DropFromGame();
            this.SetDroppedButtonActive(false);
        }

        /// <summary>
        /// Runs only for my seat. It hides drop and sort and clears the hand with animation.
        /// </summary>
        private void OnDrop() {
            this.SetDroppedButtonActive(false);
            this.SetSortButtonActive(false);
            ClearHandWithAnim();
        }

        /// <summary>
        /// Handles both drop and timeout events for any seat. My own hand is cleared only when the
        /// seat is mine, and the card in front of that seat is always removed.
        /// </summary>
        private void ServerOnDrop(byte seatId) {
            if (tableData.PlayerSeatId == seatId) {
                this.OnDrop();
            }

            this.rummyDeck.RemoveCardInfrontOfPlayer(seatId);
        }


        private void SetDroppedButtonActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameDrop)
                .SetActive(active);
        }

        private void CheckDropButton() {
            // Drop is offered only before a card has been drawn this turn, and only while my seat
            // has neither dropped nor declared.
            SetDroppedButtonActive(!hasDrawnCardForTurn && !tableData.MyPlayerSeatData.Data.IsDropped
                                                        && !tableData.MyPlayerSeatData.Data.IsDeclared);
        }

        [EventListener]
        private void HandleTableDroppedEvent(EventTableDropped evt) {
            this.ServerOnDrop(evt.SeatId);
        }

        [EventListener]
        private void HandleTableTimeoutEvent(EventTableTimeout evt) {
            this.ServerOnDrop(evt.SeatId);
        }


        //********************* DISCARD ACTIONS ********************* 
        private void SetButtonDiscardActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameDiscard)
                .SetActive(active);
        }

        /// <summary>
        /// Ignored until a card has been drawn this turn. Otherwise it discards the card currently
        /// selected in serviceHand.
        /// </summary>
        private void GameDiscard(GuiElement el = null) {
            if (hasDrawnCardForTurn) {
                RequestDropCard(this.serviceHand.GetSelectedCard());
            }
        }

        /// <summary>
        /// Runs when the server confirms my discard. It removes the card from serviceHand, sends
        /// the new groups and refreshes the hand view.
        /// </summary>
        private void OnMyPlayerDiscardedCard(ICard card) {
            hasDrawnCardForTurn = false;
            this.serviceHand.DiscardCard(card);
            this.SendUpdatedGroups();
            this.rummyHand.UpdateMyPlayerHandView();
        }

        [EventListener]
        private void HandleDiscardCardAfterDragging(EventCardDiscardedOnDrag card) {
            Debug.Log("Discard card after dragging: " + card.cardToDiscard);
            if (hasDrawnCardForTurn) {
                cardDiscardedWithDragging = true;
                RequestDropCard(card.cardToDiscard);
            }
            else {
                Debug.Log("#dragging reset card after dragging, not valid discard");
                this.serviceDragPlayingCard.CardDiscardedStatus(false);
            }
        }

        [EventListener]
        private void HandleFinishGameAfterDragging(EventGameFinishAfterDrag gameFinish) {
            Debug.Log("Finishing game after dragging over finish deck");

            // Finishing by drag also requires a card drawn this turn. The dragged card is kept for
            // the confirmation callback. Otherwise draggedCard is cleared, so an earlier card
            // cannot be finished.
            if (gameFinish.cardDragged != null && hasDrawnCardForTurn) {
                draggedCard = gameFinish.cardDragged;
                ShowGameFinishConfirmation(OnConfirmGameFinishOnDrag);
            }
            else {
                draggedCard = null;
            }
        }


        /// <summary>
        /// hasDrawnCardForTurn is cleared before the server answers, so a second discard or finish
        /// cannot start while this request is pending. Discard and finish are also hidden straight
        /// away.
        /// </summary>
        private void RequestDropCard(ICard card) {
            hasDrawnCardForTurn = false;
            serviceAudio.PlaySelectCardSound();
            serviceGame.DiscardCard(card);
            SetDiscardFinishButtonsActive(false);
        }

        [EventListener]
        private void HandleDiscardCard(EventCardDiscarded discardEventCard) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                Debug.Log("#discard Received discard card event: " + discardEventCard.CardDiscarded);

                // Only a discard from my own seat changes my hand; other seats' discards only
                // animate the deck below.
                if (discardEventCard.DiscarderSeatIndex == tableData.MyPlayerSeatData.Data.GameData.SeatId.Data) {
                    OnMyPlayerDiscardedCard(discardEventCard.CardDiscarded);
                }

                // The drag flag is consumed for any discarder. It is reported to the drag service
                // and the deck, and then reset, so it affects only one discard event.
                if (cardDiscardedWithDragging) {
                    Debug.Log("#dragging reset card after dragging");
                    this.serviceDragPlayingCard.CardDiscardedStatus(true);
                }

                rummyDeck.HandleDiscardCard(rummyPlayers.GetSeatIndexById(discardEventCard.DiscarderSeatIndex),
                    discardEventCard.CardDiscarded, cardDiscardedWithDragging);

                cardDiscardedWithDragging = false;
            });
        }

        //********************* DISCARD OPEN DECK AREA ********************* 

        private void GameDeckClosed(GuiElement el) {
            Debug.Log("closed deck clicked");
            if (tableData.MyPlayerSeatData.Data.IsActiveTurn) {
                if (!hasDrawnCardForTurn) {
                    DrawCardFromDeck(drawFromClosedDeck: true);
                }
            }
            else if (tableData.MyPlayerSeatData.Data.GameData.State.Data ==
                     RummyGamerState.WAITING_FOR_TURN) {
                serviceNotification.WaitingForTurn();
            }
        }

        /// <summary>
        /// The open deck has two uses. Before a draw it is a draw source. After a draw, with
        /// exactly one card selected, tapping it discards that card and hides the drop button.
        /// </summary>
        private void GameDeckOpen(GuiElement el) {
            if (tableData.MyPlayerSeatData.Data.IsActiveTurn) {
                if (!hasDrawnCardForTurn) {
                    Debug.Log("Can draw from open deck? " + serviceGame.CanDrawFromOpenDeck);
                    // When CanDrawFromOpenDeck is false, a notice about not drawing a joker from
                    // the open deck is shown instead.
                    if (serviceGame.CanDrawFromOpenDeck) {
                        // Drawing is refused while a discard animation is still running on the
                        // deck.
                        if (!rummyDeck.IsDiscardCardAnimationActive) {
                            DrawCardFromDeck(drawFromClosedDeck: false); //Player did not draw a card
                        }
                        else {
                            Debug.Log("#discard Discard card animation is active, cannot draw card");
                        }
                    }
                    else {
                        serviceNotification.CannotDrawJokerFromOpenDeck();
                    }
                }
                else if (CanDiscardCard()) {
                    GameDiscard(null);
                    SetDroppedButtonActive(false);
                }
            }
            else if (tableData.MyPlayerSeatData.Data.GameData.State.Data ==
                     RummyGamerState.WAITING_FOR_TURN) {
                serviceNotification.WaitingForTurn();
            }
        }

        /// <summary>
        /// The flag is set as soon as the request is sent, before any server reply, so repeated
        /// taps on either deck cannot request a second card. The drop button is hidden because a
        /// player who has drawn cannot drop.
        /// </summary>
        private void DrawCardFromDeck(bool drawFromClosedDeck) {
            Debug.Log("Requesting Draw Card. Drawing From Closed Deck: " + drawFromClosedDeck);
            serviceGame.DrawCard(drawFromClosedDeck);
            hasDrawnCardForTurn = true;
            SetDroppedButtonActive(false);
        }

        private bool CanDiscardCard() {
            // Discard and finish both need a card drawn this turn and exactly one selected card.
            return hasDrawnCardForTurn && managerSelectPlayingCard.Count == 1;
        }

        [EventListener]
        private void HandleDrawCard(EventDrawnCardFromClosedDeck cardFromClosedDeckEvent) {
            // Draw events arrive for every seat. The flag is set only while my turn is active, and
            // the deck animates the draw at the seat index mapped from the event's seat id.
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                if (tableData.MyPlayerSeatData.Data.IsActiveTurn) {
                    hasDrawnCardForTurn = true;
                }

                rummyDeck.HandleDrawCard(rummyPlayers.GetSeatIndexById(cardFromClosedDeckEvent.SeatIndex), true);
            });
        }

        [EventListener]
        private void HandleDrawnCardFromOpenDeck(EventDrawnCardFromOpenDeck cardFromOpenDeckEvent) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                if (tableData.MyPlayerSeatData.Data.IsActiveTurn) {
                    hasDrawnCardForTurn = true;
                }

                rummyDeck.HandleDrawnFromOpenDeck(rummyPlayers.GetSeatIndexById(cardFromOpenDeckEvent.SeatIndex),
                    cardFromOpenDeckEvent.NewShownOpenCard);
            });
        }

        [EventListener]
        private void HandleDrawnCardFromOpenDeck(EventReceivedMyDrawnCard receivedMyDrawnCard) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                SetDiscardFinishButtonsActive(CanDiscardCard());
                serviceHand.AddDrawnCard(receivedMyDrawnCard.Card.card);
            });
        }

        private void SetDiscardFinishButtonsActive(bool active) {
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameFinish)
                .SetActive(active);
            View.GetElement<IElementButton>(ElementsViewGameTable.ButtonGameDiscard)
                .SetActive(active);
        }

        /*************** HAND SELECTION ACTIONS ******************/
        [EventListener]
        private void OnHandSelectionUpdated(Rummy.GameTable.Interface.PlayingCard.Event.EventHandSelectionUpdated evt) {
            GuiService.ExecuteWhenViewIsEnabled<ControllerGameTable>(() => {
                // Group needs at least one selected card and clear needs at least two. For
                // example, two selected cards show both, while one shows only group. Discard and
                // finish are left alone during DECLARATION and DECLARED, so selecting cards then
                // does not bring them back.
                SetGroupButtonActive(managerSelectPlayingCard.Count != 0);
                SetClearButtonActive(managerSelectPlayingCard.Count > 1);
                CheckSortButton();

                var state = this.tableData.MyPlayerSeatData.Data.GameData.State.Data;
                if (state != RummyGamerState.DECLARATION && state != RummyGamerState.DECLARED) {
                    SetDiscardFinishButtonsActive(CanDiscardCard());
                }
            });
        }

        /// <summary>
        /// The listener on the previous table data is removed before the new one is added, so only
        /// the current table's state changes reach OnTableStateUpdated. The handler is then called
        /// once with the current state, so the view matches a table that is already starting.
        /// </summary>
        private void SetTableData(TableData tableData) {
            if (this.tableData != null) {
                RemoveTableDataListeners(this.tableData);
            }

            this.tableData = tableData;
            RegisterTableDataListeners(tableData);

            OnTableStateUpdated(tableData.TableStateData.Data);
        }

        private void RegisterTableDataListeners(TableData tableData) {
            tableData.TableStateData.OnUpdatedEvent += OnTableStateUpdated;
        }

        private void RemoveTableDataListeners(TableData tableData) {
            tableData.TableStateData.OnUpdatedEvent -= OnTableStateUpdated;
        }

        private void OnTableStateUpdated(TableState tableState) {
            // Only STARTING_GAME has an effect here; it resets the player statuses. Every other
            // state is ignored.
            switch (tableState) {
                case TableState.STARTING_GAME:
                    this.rummyPlayers.ResetStatus();
                    break;
            }
        }

        public override Enum GetViewName() {
            return SceneNames.ViewGameTable;
        }

        public void OnBackButtonPressed() {
            // The back button does not leave at once; LeaveTable runs only if the leave
            // confirmation is accepted.
            GuiService.ShowLeaveGameTableConfirmationPopup(serviceGameTable.LeaveTable);
        }

        private void OpenDeckDraggedItemListener(GameObject gameObject) {
            this.serviceDragPlayingCard.DragOverOpenDeck();
        }

        private void FinishDeckDraggedItemListener(GameObject gameObject) {
            // Clears any earlier dragged card before the drag service handles the finish-deck
            // drag, so only a card set by HandleFinishGameAfterDragging can be finished.
            draggedCard = null;
            this.serviceDragPlayingCard.DragOverFinishDeck();
        }
    }
}
