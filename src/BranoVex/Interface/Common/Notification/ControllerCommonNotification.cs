/*
 * Shows one notification banner at a time from a list kept sorted by descending priority. Banners
 * arrive through AddNotification or EventNotification, and a new banner cuts in only when nothing
 * is showing or when it strictly outranks the current one. An interrupted banner goes back into
 * the list if its time was not used up. Each banner slides in, stays for its DurationMs, slides
 * out, and hands over to the next queued one. Returning from the table to the lobby removes queued
 * table banners and hides the current banner at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Localization;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.GameState.Event;
using BranoVex.State;
using BranoVex.Interface.Common;

namespace BranoVex.Interface.Common.Notification {
  public abstract class ControllerCommonNotification : GuiViewController {
    private const float TWEEN_TIME = 1f;
    private const double SECONDS_SHOW_DURATION = 2;
    /// <summary>
    /// Local Y positions of the bar: 600 is the hidden position and 503 the shown position, both
    /// reached by tweens over TWEEN_TIME seconds.
    /// </summary>
    private const int NOTIFICATION_HIDE = 600;
    private const int NOTIFICIATION_SHOW = 503;

    protected readonly UnityTaskManager TaskManager;


    public ControllerCommonNotification(IGuiService guiService, UnityTaskManager taskManager) : base(guiService) {
      TaskManager = taskManager;
    }

    private IElementLabel LabelNotification => View.GetElement<IElementLabel>(ElementsViewCommonNotification.ElementLabelMessage);

    private IElementButton NotificationBar => View.GetElement<IElementButton>(ElementsViewCommonNotification.ElementButtonNotification);

    /// <summary>
    /// Kept sorted highest priority first by AddNotification, so First() is the next candidate.
    /// </summary>
    private readonly List<TaskNotification> priorityQueue = new List<TaskNotification>();

    private TaskNotification currentNotification;

    /// <summary>
    /// A banner counts as showing exactly while currentNotification is set.
    /// </summary>
    private bool isShowing => !(currentNotification == null);

    protected override void SetupInterface() {
    }

    /// <summary>
    /// The result reads as "already present": true when the task is current or queued, and false
    /// when this call has just added it.
    /// </summary>
    protected bool CheckIfAdded(TaskNotification newTask) {
      if (currentNotification != newTask && !priorityQueue.Contains(newTask)) {
        AddNotification(newTask);
        return false;
      }
      return true;
    }

    protected override void RegisterClickHandler() {
      NotificationBar.Register(OnClickNotification);
    }

    public override void Initialize() {
      base.Initialize();
      InterfaceLayerData.Data = InterfaceLayer.LoadingInterface;
      SetupPrecachedView();
    }

    [EventListener]
    protected void HandleGameStateUpdate(EventGameStateUpdated evt) {
      EnumGameState gameState = evt.GameState;
      switch (gameState) {
      case EnumGameState.LOBBY:
        // Only the table-to-lobby transition is handled. Queued table banners are dropped, and the
        // banner on screen, whatever its game state, is hidden without animation.
        if (evt.PreviousGameState == EnumGameState.TABLE) {
          //Pop previous table notifications
          priorityQueue.RemoveAll(t => t.GameState == EnumGameState.TABLE);
          UnityEngine.Debug.Log("Removing all game table notifications");

          if (isShowing) {
            currentNotification = null;
            Hide();

            if (priorityQueue.Count > 0) {
              ShowNextNotification();
            }
          }
        }
        break;
      }
    }

    [EventListener]
    protected void HandleAddNotificationEvent(EventNotification notification) {
      AddNotification(notification.taskNotification);
    }

    public void AddNotification(TaskNotification taskNotification) {
      priorityQueue.Add(taskNotification);
      // Sort puts the highest Priority first, and First() is taken as the next banner to show.
      priorityQueue.Sort(SortByPriority);

      // With equal priority the new banner waits its turn, because HaveGreaterPriority needs a
      // strictly higher value.
      if (!isShowing || (isShowing && HaveGreaterPriority())) {
        ShowNextNotification();
      }
    }

    private void ShowNextNotification() {
      TaskNotification newNotification = priorityQueue.First();
      // Removes every copy of the chosen task, so a banner added twice is not shown twice in a
      // row.
      priorityQueue.RemoveAll(task => task == newNotification);

      // The interrupted banner is appended unsorted; it only moves to its proper place at the next
      // AddNotification sort.
      if(isShowing && !IsShownFullDuration()){
        priorityQueue.Add(currentNotification);
      }

      // The finish time is measured from the moment the banner is shown, not from when it was
      // queued.
      DateTime finishTime = DateTime.Now.AddMilliseconds(newNotification.DurationMs);
      newNotification.UpdateFinishTime(finishTime);
      UpdateView(newNotification.LocalizationText.Data);
      newNotification.LocalizationText.OnUpdatedEvent += UpdateView;

      // When the bar is hidden, the start callback waits for the slide-in to finish; when another
      // banner was already visible, it fires at once.
      if (!isShowing) {
        ShowWithAnim(()=>{
          newNotification.StartEventCallback();
        });
      }
      else {
        newNotification.StartEventCallback();
      }

      // Runs after DurationMs. If another banner has taken over since then, this callback leaves
      // the bar alone.
      TaskManager.AddTask(() => {
        // A banner that was replaced, or cleared on return to the lobby, leaves the bar to the one
        // now current.
        if (currentNotification != newNotification) {
          return;
        }
        HideWithAnim(() => {
          // After the slide-out, the banner is released only if its full time has passed; then the
          // next queued banner is shown, or the bar is left empty.
          if (currentNotification != null && IsShownFullDuration()) {
            currentNotification.LocalizationText.OnUpdatedEvent -= UpdateView;

            if (currentNotification == newNotification && priorityQueue.Count > 0) {
              currentNotification = null;
              ShowNextNotification();
            }
            else if (currentNotification == newNotification) {
              currentNotification = null;
            }
          }
        });
      }, newNotification.DurationMs);
      // Assigned last so that the isShowing checks above still refer to the banner being replaced.
      currentNotification = newNotification;
    }

    private void UpdateView(LocalizationText localizationText) {
      LabelNotification.SetGameDataText(localizationText);
    }

    private void ShowWithAnim(Action onCompletion = null) {
      ITweenActions tweens = NotificationBar.Tween(TWEEN_TIME).TweenLocalY(NOTIFICIATION_SHOW);
      if(onCompletion != null){
        tweens.AddCompletionHandlerAction(()=>{
          onCompletion();
        });
      }
      tweens.Start();
    }

    private void Hide() {
      UnityEngine.Debug.Log("Hiding immediately");
      NotificationBar.SetLocalPositionY(NOTIFICATION_HIDE);
    }

    private void HideWithAnim(Action onCompletion = null) {
      ITweenActions tweens = NotificationBar.Tween(TWEEN_TIME).TweenLocalY(NOTIFICATION_HIDE);

      if(onCompletion != null){
        tweens.AddCompletionHandlerAction(()=>{
          onCompletion();
        });
      }
      tweens.Start();
    }

    private bool IsShownFullDuration() {
      return currentNotification.IsShownFullDuration(DateTime.Now);
    }

    /// <summary>
    /// Compares the queue head with the current banner; call only while a banner is showing and the
    /// queue is not empty.
    /// </summary>
    private bool HaveGreaterPriority() {
      return priorityQueue.First().Priority.CompareTo(currentNotification.Priority) > 0;
    }

    /// <summary>
    /// Arguments are reversed for descending order: with priorities 1 and 3, the banner with 3
    /// comes first.
    /// </summary>
    private static int SortByPriority(TaskNotification taskA, TaskNotification taskB) {
      return taskB.Priority.CompareTo(taskA.Priority);
    }

    private void OnClickNotification(GuiElement el) {

    }
  }
}
