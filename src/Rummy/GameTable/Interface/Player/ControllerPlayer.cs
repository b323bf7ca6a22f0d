/*
 * Binds one table seat, held in a `DataContainer<TableSeatData>`, to a GUI view, and turns seat
 * events into view changes. `PopulateSeatData` attaches to the container. Each container update
 * then goes through `OnGamerSeatUpdatedEvent`, which moves the turn, chat and state handlers from
 * the old seat object to the new one. State changes pick the timer ring and the status sprite
 * shown. Incoming chat lines are queued and shown one at a time. Subclasses supply the element
 * enums and hooks for their own view layout.
 */
using System;
using System.Linq;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using Rummy.GameState.Model;
using Rummy.GameTable.Model;
using Rummy.PopupProfile;
using UnityEngine;

namespace Rummy.GameTable.Interface.Player
{
    public abstract class ControllerPlayer : GuiDynamicController, IControllerPlayer
    {
        protected readonly RummyServiceProfile ServiceProfile;
        protected DataContainer<TableSeatData> SeatData;
        private readonly UnityTaskManager taskManager;
        /// <summary>
        /// The only timer task that may still drive the ring; `StartTweenTimerTask` and
        /// `ClearTimer` replace or cancel it.
        /// </summary>
        private TweenTimerTask activeTweenTimerTask;
        /// <summary>
        /// The seat object whose events this controller is subscribed to, kept so the handlers can
        /// be removed when the seat changes.
        /// </summary>
        private TableSeatData appliedSeat;

        protected abstract Enum EnumChat();
        protected abstract Enum EnumTimer();
        protected abstract Enum EnumStatus();
        protected abstract Enum EnumPoints();
        protected abstract Enum EnumLabelPoints();
        protected abstract Enum EnumDisplayName();
        protected abstract Enum EnumChatMessage();
        protected abstract Enum EnumProfileImage();
        protected abstract Enum EnumProfileButton();

        protected abstract void OnClickProfile(GuiElement el);
        protected abstract void OnGamerSeatUpdated(TableSeatData updatedGamerSeat);

        public event Action<byte> OnDeclaredEvent;
        /// <summary>
        /// The head of the queue is the message on screen; later entries wait their turn.
        /// </summary>
        private readonly System.Collections.Generic.Queue<string> qChat = new System.Collections.Generic.Queue<string>();

        protected ControllerPlayer(IGuiService guiService, GuiView view, UnityTaskManager taskManager, RummyServiceProfile serviceProfile)  : base(guiService, view)
        {
            this.taskManager = taskManager;
            ServiceProfile = serviceProfile;
        }

        /// <summary>
        /// Reads through the current container's game data, so `PopulateSeatData` must have run
        /// first.
        /// </summary>
        public byte SeatId
        {
            get { return SeatData.Data.GameData.SeatId.Data; }
        }

        public long PlayerId
        {
            get
            {
                return SeatData.Data.GameData.PlayerData.PlayerInfoData.UniqueId;
            }
        }

        protected IGuiElement Chat
        {
            get { return View.GetElement(EnumChat()); }
        }

        protected IGuiElement Points
        {
            get { return View.GetElement(EnumPoints()); }
        }

        protected IElementSprite Timer
        {
            get { return View.GetElement<IElementSprite>(EnumTimer()); }
        }

        protected IElementSprite Status
        {
            get { return View.GetElement<IElementSprite>(EnumStatus()); }
        }

        protected IElementLabel DisplayName
        {
            get { return View.GetElement<IElementLabel>(EnumDisplayName()); }
        }

        protected IElementLabel ChatMessage
        {
            get { return View.GetElement<IElementLabel>(EnumChatMessage()); }
        }

        protected IElementLabel LabelPoints
        {
            get { return View.GetElement<IElementLabel>(EnumLabelPoints()); }
        }

        protected GameType GameType { get; private set; }

        /// <summary>
        /// With no timer task yet, `ClearTimer` simply empties the ring.
        /// </summary>
        public override void Initialize()
        {
            View.GetElement<IElementButton>(EnumProfileButton())
                .Register(OnClickProfile);
            ClearTimer();
        }

        protected virtual void OnActive()
        {
        }

        protected virtual void OnWaitingForTurn()
        {
        }

        protected virtual void OnDeclared()
        {
        }

        protected virtual void OnDropped()
        {
        }

        protected virtual void OnWaitingForNextGame()
        {
        }
        
        /// <summary>
        /// Only an empty queue shows the message at once and starts the cycle; otherwise the
        /// message just waits. For example, three lines arriving together show at delays 0, 3000
        /// and 6000. At 9000 the queue is empty, and the bubble shrinks at 11000 unless a new line
        /// came in meanwhile.
        /// </summary>
        public void ShowChatMessage(string message)
        {
            if (qChat.Count == 0)
            {
                qChat.Enqueue(message);
                Chat.SetActive(true);
                ChatMessage.SetText(message);
                Chat.Tween(0.25f)
                    .TweenScale(Vector3.one)
                    .SetActionOnStart(() => GuiService.RefreshWidgetLayers())
                    .Start();
                taskManager.AddTask(ShowNextMessage, 3000L);
            }
            else
            {
                qChat.Enqueue(message);
            }
        }

        /// <summary>
        /// Drops the message just shown, then either shows the next one or schedules the hide.
        /// </summary>
        void ShowNextMessage()
        {
            qChat.Dequeue();
            if (qChat.Count == 0)
            {
                taskManager.AddTask(() =>
                {
                    // Checked again because a message may have been queued during the 2000 wait;
                    // the bubble then stays.
                    if (qChat.Count == 0)
                    {
                        Chat.Tween(0.25f).TweenScale(Vector3.zero).Start();
                    }
                }, 2000L);
            }
            else
            {
                ChatMessage.SetText(qChat.First());
                taskManager.AddTask(ShowNextMessage, 3000L);
            }
        }

        /// <summary>
        /// Detaches from the previous seat before attaching to the new one. This keeps one set of
        /// handlers on one seat. State handlers exist only for occupied seats, so the removal
        /// checks `IsEmpty` as the adding did.
        /// </summary>
        private void OnGamerSeatUpdatedEvent(TableSeatData updatedGamerSeat)
        {
            if (appliedSeat != null)
            {
                appliedSeat.OnActiveTurn -= Active;
                if (!appliedSeat.IsEmpty)
                    appliedSeat.GameData.State.OnUpdatedEvent -= OnSeatStateUpdated;
                appliedSeat.OnChat -= ShowChatMessage;
            }

            appliedSeat = updatedGamerSeat;
            if (!updatedGamerSeat.IsEmpty)
            {
                updatedGamerSeat.GameData.State.OnUpdatedEvent += OnSeatStateUpdated;
                // Applied at once so the view shows the state the seat already has, not only later
                // changes.
                OnSeatStateUpdated(updatedGamerSeat.GameData.State.Data);
                LabelPoints.SetGameData(updatedGamerSeat.GameData.Points);
            }
            // Turn and chat handlers are attached even for empty seats.
            updatedGamerSeat.OnActiveTurn += Active;
            updatedGamerSeat.OnChat += ShowChatMessage;

            // The common view reset runs before the subclass hook, so subclasses can override what
            // it sets.
            UpdateView(updatedGamerSeat);
            OnGamerSeatUpdated(updatedGamerSeat);
        }

        private void UpdateView(TableSeatData updatedGamerSeat)
        {
            // Any chat bubble from the previous occupant is hidden.
            Chat.SetActive(false);
            if (updatedGamerSeat.IsEmpty)
            {
                DisplayName.ClearGameData();
                DisplayName.SetText(string.Empty);
                Timer.EmptyFillAmount();
            }
            else
            {
                var displayName = updatedGamerSeat.GameData.PlayerData.PlayerInfoData.DisplayName;
                DisplayName.SetGameData(displayName);
            }
        }

        /// <summary>
        /// `ACTIVE_TURN` does nothing here because the turn is driven by the seat's `OnActiveTurn`
        /// event through `Active`. Any value not listed is logged as an error and otherwise
        /// ignored.
        /// </summary>
        private void OnSeatStateUpdated(RummyGamerState seatState)
        {
            switch (seatState)
            {
                default:
                    Debug.LogError("Unhandled seat state: " + seatState);
                    break;
                case RummyGamerState.WAITING_FOR_TURN:
                    WaitingForTurn();
                    break;
                case RummyGamerState.DROPPED:
                    Dropped();
                    break;
                case RummyGamerState.WAITING_FOR_NEXT_GAME:
                    WaitingForNextGame();
                    break;
                case RummyGamerState.DECLARATION:
                    Declaration();
                    break;
                case RummyGamerState.DECLARED:
                    Declared();
                    break;
                case RummyGamerState.ACTIVE_TURN:
                    break;
            }
        }

        /// <summary>
        /// Swaps the observed container. The points group shows only when the game type is not
        /// `POINT`. `GameType` is set before the seat is applied, so `OnGamerSeatUpdated` already
        /// sees the new type.
        /// </summary>
        public void PopulateSeatData(DataContainer<TableSeatData> seatData, GameType gameType)
        {
            if (SeatData != null)
            {
                SeatData.OnUpdatedEvent -= OnGamerSeatUpdatedEvent;
            }
            GameType = gameType;
            Debug.Log("Populate Seat Data: " + seatData.Data);
            // The seat is applied before SeatData is reassigned; that call removes the handlers
            // from the seat applied last.
            OnGamerSeatUpdatedEvent(seatData.Data);
            LabelPoints.SetText("0");
            Points.SetActive(gameType != GameType.POINT);

            SeatData = seatData;
            seatData.OnUpdatedEvent += OnGamerSeatUpdatedEvent;
        }

        protected virtual void OnRegisteredNewTableEvent()
        {
        }

        protected virtual void OnUnregisterdNewTableEvent()
        {
        }

        /// <summary>
        /// An empty seat counts as not playing without touching its game data.
        /// </summary>
        public bool IsPlayingGame
        {
            get
            {
                return !SeatData.Data.IsEmpty && SeatData.Data.GameData.IsPlayingGame;
            }
        }

        /// <summary>
        /// An empty seat reports `WAITING_FOR_NEXT_GAME`.
        /// </summary>
        public RummyGamerState GamerState {
            get
            {
                return SeatData.Data.IsEmpty
                    ? RummyGamerState.WAITING_FOR_NEXT_GAME
                    : SeatData.Data.GameData.State.Data;
            }
        }

        /// <summary>
        /// The turn ring spans 30000 ms and ends at the turn's local end time, given in `DateTime`
        /// ticks.
        /// </summary>
        private void Active(ActiveTurnInfoData turnInfo)
        {
            TweenTimer(30000f, turnInfo.EndTurnLocalTime.Ticks);
            ShowDisplayName();
            OnActive();
        }

        private void Declaration()
        {
            // The declaration ring spans 20000 ms and ends at the seat's declaration end time.
            TweenTimer(20000f, appliedSeat.GameData.EndDeclarationLocalTime.Data.Ticks);
            ShowStatusDeclaring();
        }

        private void Declared()
        {
            ClearTimer();
            ShowStatusDeclared();
            OnDeclared();

            if (OnDeclaredEvent != null)
            {
                // Forwards the raw seat id; `RummyPlayers` maps it to a screen index.
                OnDeclaredEvent(appliedSeat.SeatId);
            }
        }

        /// <summary>
        /// One countdown of the ring, polled by the task manager. The fill is remaining time over
        /// total time. For example, 150,000,000 ticks left is 15000 ms, which gives a fill of 0.5
        /// on a 30000 ms turn.
        /// </summary>
        class TweenTimerTask
        {
            readonly IElementSprite timer;
            readonly float totalMs;
            readonly long endTime;
            bool isTimerRunning = true;

            public TweenTimerTask(IElementSprite timer, float totalMs, long endTime)
            {
                this.timer = timer;
                this.totalMs = totalMs;
                this.endTime = endTime;
            }

            public bool UpdateTimerTick()
            {
                if (isTimerRunning)
                {
                    var timeLeftMs = GetRemaingTimeMs(endTime);
                    var fillAmount = timeLeftMs/totalMs;
                    timer.SetFilledAmount(fillAmount);
                    // The first tick with negative time left marks the task as finished; later
                    // calls set the fill to 0 and return false.
                    isTimerRunning = timeLeftMs >= 0;
                }
                else
                {
                    timer.SetFilledAmount(0);
                }
                return isTimerRunning;
            }

            public void Cancel()
            {
                isTimerRunning = false;
            }

            float GetRemaingTimeMs(long endTime)
            {
                // `DateTime` ticks are 100 ns, so multiplying by 0.0001 gives milliseconds.
                return (endTime - DateTime.Now.Ticks)*0.0001f;
            }
        }

        private void Dropped()
        {
            ClearTimer();
            OnDropped();
            ShowStatusDropped();
        }

        private void WaitingForNextGame()
        {
            ShowStatusWaiting();
            OnWaitingForNextGame();
        }

        private void WaitingForTurn()
        {
            ClearTimer();
            ShowDisplayName();
            OnWaitingForTurn();
        }

        private void ShowStatusDeclaring()
        {
            // The sprite name is set through a task, and `ShowStatus` swaps visibility after a
            // delay of 100.
            taskManager.AddTask(() => Status.SetSpriteName("AA_declaring"));
            ShowStatus();
        }

        private void ShowStatusDeclared()
        {
            taskManager.AddTask(() => Status.SetSpriteName("AA_declared"));
            ShowStatus();
        }

        private void ShowStatusWaiting()
        {
            taskManager.AddTask(() => Status.SetSpriteName("AA_waiting"));
            ShowStatus();
        }

        private void ShowStatusDropped()
        {
            taskManager.AddTask(() => Status.SetSpriteName("AA_drapped"));
            ShowStatus();
        }

        /// <summary>
        /// Shows the status in place of the name; `ShowDisplayName` does the reverse, with the same
        /// delay.
        /// </summary>
        private void ShowStatus()
        {
            taskManager.AddTask(() =>
            {
                Status.SetActive(true);
                DisplayName.SetActive(false);
            }, 100L);
        }

        public void ShowDisplayName()
        {
            taskManager.AddTask(() =>
            {
                DisplayName.SetActive(true);
                Status.SetActive(false);
            }, 100L);
        }

        private void TweenTimer(float totalMs, long endTime)
        {
            StartTweenTimerTask(totalMs, endTime);
        }

        /// <summary>
        /// With no task, the ring is emptied directly. With a task, it is only cancelled, and its
        /// next tick sets the fill to 0.
        /// </summary>
        public void ClearTimer()
        {
            if (activeTweenTimerTask == null)
            {
                Timer.SetFilledAmount(0);
                return;
            }
            activeTweenTimerTask.Cancel();
            activeTweenTimerTask = null;
        }

        /// <summary>
        /// Clearing first keeps a single task writing to the ring; the new task ticks every 100.
        /// </summary>
        void StartTweenTimerTask(float totalMs, long endTime)
        {
            ClearTimer();
            activeTweenTimerTask = new TweenTimerTask(Timer, totalMs, endTime);
            taskManager.AddRepetableTask(activeTweenTimerTask.UpdateTimerTick, 100L);
        }
    }
}
