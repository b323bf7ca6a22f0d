/*
 * Shows at most one popup at a time and queues the others in request order. Open enables a popup
 * at once when none is active. Otherwise it appends the request to the wait queue, or with
 * forceShow it clears the queue, queues the new popup and disables the active one. Every
 * registered controller's disabled event leads to OnPopupDisabled, which either enables the next
 * queued popup or drops the disabled popup from the queue. Controllers are looked up by type, and
 * one message popup and one confirmation popup are registered for the generic helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Util;
using BranoVex.Util.Precondition;


namespace BranoVex.Interface {
  internal class GuiPopupService {
    /// <summary>
    /// Keyed by each type from the concrete class up to, but not including, GuiPopupController. A
    /// later controller that shares one of those types overwrites that key.
    /// </summary>
    private readonly Dictionary<Type, GuiPopupController> popupControllers = new Dictionary<Type, GuiPopupController>();
    private readonly List<TaskPopup> waitQueue = new List<TaskPopup>();
    private ControllerCommonPopupMessage commonPopupMessage;
    private ControllerCommonPopupConfirmation popupConfirmation;

    /// <summary>
    /// Null while no popup is shown. Enable sets it before the popup's own Enable runs.
    /// </summary>
    private GuiPopupController activePopup;

    /// <summary>
    /// Invoked only for requests made with showSpinner, and only when it has been assigned.
    /// </summary>
    public Action<LoadingStatus> ShowSpinnerCallback;

    public GuiPopupService() {
    }

    public int GetControllerCount() {
      return popupControllers.Count();
    }

    public List<GuiPopupController> GetControllers() {
      return popupControllers.Values.ToList();
    }

    public GuiPopupController GetController<T>() {
      // Throws KeyNotFoundException when no controller was registered under T.
      return popupControllers[typeof(T)];
    }

    public bool IsPopupShown() {
      return activePopup != null;
    }

    public GuiPopupController GetActivePopup() {
      return activePopup;
    }

    public void ClearWaitQueue() {
      waitQueue.Clear();
    }

    internal void RegisterController(GuiPopupController popupController) {
      // For a class C deriving from B, which derives from GuiPopupController, the controller is
      // stored under both C and B.
      for (Type T = popupController.GetType(); T != null && T != typeof(GuiPopupController); T = T.BaseType) {
        popupControllers[T] = popupController;
      }
      // This disabled event is the only path by which closing a popup advances the queue.
      popupController.RegisterDisabledEvent(() => {
        OnPopupDisabled(popupController);
      });
    }

    internal void RegisterCommonMessagePopup(ControllerCommonPopupMessage commonPopupMessage) {
      Preconditions.CheckArgument(this.commonPopupMessage == null, "CommonMessagePopup is already registered!");
      this.commonPopupMessage = commonPopupMessage;
    }

    internal void RegisterConfirmationPopup(
      ControllerCommonPopupConfirmation popupConfirmation
    ) {
      Preconditions.CheckArgument(this.popupConfirmation == null, "CommonConfirmationPopup is already registered!");
      this.popupConfirmation = popupConfirmation;
    }

    internal void ShowGenericPopup(
      PopupCommonMessageData popupData,
      bool forceShow = false,
      Action<ControllerCommonPopupMessage> onEnabledCallback = null,
      Action onClosedCallback = null
    ) {
      // The setup runs inside the enabled callback, so a queued generic popup gets its data only
      // when it is actually shown.
      Open(commonPopupMessage, () => {
        commonPopupMessage.SetInformation(popupData);
        if (onClosedCallback != null) {
          commonPopupMessage.RegisterDisabledEvent(onClosedCallback, true);
        }

        if (onEnabledCallback != null) {
          onEnabledCallback(commonPopupMessage);
        }
      }, forceShow);
    }

    internal void ShowConfirmationPopup(
      PopupCommonConfirmationData popupData,
      Action onConfirmAction,
      bool forceShow = false,
      Action<ControllerCommonPopupConfirmation> onEnabledCallback = null,
      Action onDeclineAction = null
    ) {
      Open(popupConfirmation, () => {
        popupConfirmation.SetInformation(popupData, onConfirmAction, onDeclineAction);
        if (onEnabledCallback != null) {
          onEnabledCallback(popupConfirmation);
        }
      }, forceShow);
    }

    private void Open(GuiPopupController popupToOpen, Action onEnabledCallback = null,
      bool forceShow = false, bool showSpinner = false) {
      if (!IsPopupShown()) {
        Enable(popupToOpen, onEnabledCallback, showSpinner);
      } else if (forceShow) {
        ForceShowPopup(popupToOpen, onEnabledCallback, showSpinner);
      }      else {
        QueuePopup(popupToOpen, onEnabledCallback, showSpinner);
      }
    }

    /// <summary>
    /// The wrapper looks the controller up again when it is enabled, which can be after queued
    /// popups have closed.
    /// </summary>
    internal void Open<T>(Action<T> onEnabledCallback = null, bool forceShow = false, bool showSpinner = false)
      where T : GuiPopupController {
      Action onEnabledWrapper = null;

      if (onEnabledCallback != null) {
        onEnabledWrapper = () => {
          onEnabledCallback((T) popupControllers[typeof(T)]);
        };
      }

      Open(popupControllers[typeof(T)], onEnabledWrapper, forceShow, showSpinner);
    }

    internal void Close<T>() where T : GuiPopupController {
      GuiPopupController popupController = popupControllers[typeof(T)];
      // Disabling fires the event registered in RegisterController, which advances or prunes the
      // queue.
      popupController.Disable();
    }

    //-------------------------
    // PRIVATE METHODS
    //-------------------------

    private void ForceShowPopup(GuiPopupController popupController, 
      Action onEnabledCallback, bool showSpinner) {
      // The order matters. The queue is cleared first, the new popup is queued as its only entry,
      // and disabling the active popup then triggers OnPopupDisabled, which enables that entry.
      ClearWaitQueue();
      QueuePopup(popupController, onEnabledCallback, showSpinner);
      ForceClosePopup();
    }

    private void ForceClosePopup() {
      if (activePopup != null) {
        activePopup.Disable();
      }
    }

    private void QueuePopup(GuiPopupController popupToQueue, Action onEnabledCallback, bool showSpinner) {
      waitQueue.Add(new TaskPopup(popupToQueue, onEnabledCallback, showSpinner));
    }

    private void Enable(GuiPopupController popupToEnable, Action OnEnabledCallback = null, 
      bool showSpinner = false) {
      // Callers must ensure no popup is active. OpenNextQueuedPopup clears activePopup before it
      // calls this.
      Preconditions.CheckArgument(activePopup == null, "Can't call GuiPopupService#Enable while a popup is active!");
      activePopup = popupToEnable;
      var loadingStatus = popupToEnable.Enable(OnEnabledCallback);

      if (showSpinner && ShowSpinnerCallback != null) {
        ShowSpinnerCallback(loadingStatus);
      }
    }

    private void OnPopupDisabled(GuiPopupController disabledPopup) {
      // A popup that was not the active one can only have been waiting, so every queue entry for
      // it is removed.
      if (activePopup == disabledPopup) {
        OpenNextQueuedPopup();
      }      else {
        // It was in the wait queue instead.
        waitQueue.RemoveAll(wt => wt.GuiPopupController == disabledPopup);
      }
    }

    private void OpenNextQueuedPopup() {
      // Cleared before dequeuing, so an empty queue leaves no popup shown and Enable's
      // precondition holds.
      activePopup = null;

      if (waitQueue.Count > 0) {
        var task = waitQueue[0];
        waitQueue.RemoveAt(0);

        Enable(task.GuiPopupController, task.OnEnabledCallback, task.ShowSpinner);
      }
    }

    /// <summary>
    /// A deferred Open request, replayed by Enable when it reaches the head of the queue.
    /// </summary>
    private class TaskPopup {
      public readonly GuiPopupController GuiPopupController;
      public readonly Action OnEnabledCallback;
      public readonly bool ShowSpinner;

      public TaskPopup(GuiPopupController guiPopupController, Action onEnabledCallback, bool showSpinner) {
        GuiPopupController = guiPopupController;
        OnEnabledCallback = onEnabledCallback;
        ShowSpinner = showSpinner;
      }
    }
  }
}
