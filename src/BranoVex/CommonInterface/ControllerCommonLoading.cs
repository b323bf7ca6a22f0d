/*
 * Runs a loading screen that shows either a loading bar or a spinner with cycling labels, and
 * animates a progress slider from a LoadingStatus handed in through SetLoadingStatus. Each fixed
 * update adds a slowly growing offset to the reported progress. Once the status is done and either
 * EventInit has arrived or reconnection has timed out, the screen shows its "complete" label and
 * schedules its own Disable. A repeating task animates trailing dots on the loading label while
 * the view is enabled. On disable, the theme music is played or stopped according to
 * PlayThemeMusic.
 */
using System;
using System.Linq;
using BranoVex.Audio;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Localization;
using BranoVex.Network.Event;
using BranoVex.Util;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity;
using UnityEngine;
using BranoVex.Network;
using BranoVex.Animation.Tween;

namespace BranoVex.CommonInterface {
  public abstract class ControllerCommonLoading : GuiViewController {
    /// <summary>
    /// Used both as the interval between dot updates and as the delay before the scheduled Disable
    /// runs.
    /// </summary>
    private const long REPEATING_TIME_MS = 500;
    private const int DISABLE_TIME_MS = 500;

    private readonly IServiceAudio serviceAudio;
    private readonly UnityTaskManager taskManager;
    private readonly ReconnectionService reconnectionService;
    /// <summary>
    /// Dots to show on the next label update; getDots keeps it cycling through 1, 2 and 3.
    /// </summary>
    private int dotCount = 1;

    private LoadingStatus loadingStatus;

    /// <summary>
    /// Set while a delayed Disable is pending, so repeated fixed updates schedule at most one such
    /// task.
    /// </summary>
    private bool taskedToDisable = false;

    protected abstract IGuiElement ElementSpinner { get; }

    protected abstract IGuiElement ElementLoadingBar { get; }

    protected abstract IElementLabelCycle ElementLabelCycle { get; }

    protected abstract void AddLabelCycleKeys();


    protected ControllerCommonLoading(IGuiService guiService, UnityTaskManager taskManager, IServiceAudio serviceAudio,
        ReconnectionService reconnection)
        : base(guiService) {
      this.taskManager = taskManager;
      this.serviceAudio = serviceAudio;
      this.reconnectionService = reconnection;
    }

    /// <summary>
    /// Setter only: true shows the loading bar and hides the spinner, and false does the reverse
    /// and starts the label cycle.
    /// </summary>
    public bool LoadingBar {
      set {
        ShowLoadingBar(value);
      }
    }

    /// <summary>
    /// Read only by OnDisabled, which decides from it whether theme music plays or stops once the
    /// screen closes.
    /// </summary>
    public bool PlayThemeMusic { private get; set; }

    private MappedDataContainer<string> dataLoading;
    private bool hasInit;

    /// <summary>
    /// Set once the init event arrives, which is one of the two conditions that let the screen
    /// close.
    /// </summary>
    [EventListener]
    protected void OnReceiveInit(EventInit packet) {
      hasInit = true;
    }


    public override void Initialize() {
      base.Initialize();
      this.UpdateInterfaceLayer(InterfaceLayer.LoadingInterface);
      this.SetupPrecachedView();
    }

    /// <summary>
    /// The loading bar is shown by default, so the spinner and label cycle stay off until a caller
    /// sets LoadingBar to false.
    /// </summary>
    protected override void SetupInterface() {
      this.SetLoadingComplete(false);
      this.AddLabelCycleKeys();
      this.LoadingBar = true;
    }

    /// <summary>
    /// The bar and the spinner are always opposite, so exactly one of them is active after this
    /// call.
    /// </summary>
    private void ShowLoadingBar(bool isActive) {
      this.ElementLoadingBar.SetActive(isActive);
      this.ElementSpinner.SetActive(!isActive);
      if (!isActive) {
        this.ElementLabelCycle.StartCyclingLabels();
      }
    }

    protected override void OnEnabled() {
      this.View.GetElement<IElementSlider>(ElementsViewCommonLoading.ProgressBarLoading).SetValue(0.0f);
      // Each time the view is enabled, the slider is reset to zero and a new repeating dot update
      // is registered.
      this.taskManager.AddRepetableTask(this.updateLoadingText, REPEATING_TIME_MS, true);
      this.SetLoadingComplete(false);
    }

    protected override void OnDisabled() {
      SetLoadingComplete(false);
      // SetLoadingComplete(false) puts the plain loading label back for the next time the screen
      // is shown.
      if (PlayThemeMusic) {
        serviceAudio.PlayThemeMusic();
      } else {
        serviceAudio.StopThemeMusic();
      }
    }

    private void SetLoadingComplete(bool isComplete) {
      View.GetElement<IElementLabel>(ElementsViewCommonLoading.LabelLoading).SetActive(!isComplete);
      View.GetElement<IElementLabel>(ElementsViewCommonLoading.LabelLoadingComplete).SetActive(isComplete);
    }

    /// <summary>
    /// Allows closing after the init event, or after the reconnection service reports that it
    /// cannot connect after its timeout, so a failed connection does not leave the screen open.
    /// </summary>
    private bool CanDisableLoadingScreen() {
      return hasInit || reconnectionService.CannotConnectToServerAfterTimeout;
    }

    /// <summary>
    /// If the new status is already done and closing is allowed, the screen disables at once
    /// instead of waiting for the fixed-update path.
    /// </summary>
    public void SetLoadingStatus(LoadingStatus loadingStatus) {
      this.loadingStatus = loadingStatus;
      if (loadingStatus.IsDone && CanDisableLoadingScreen()) {
        Disable();
      }
    }

    [EventListener]
    protected void OnFixedUpdate(BranoVex.EventDispatcher.Unity.UnityEventListeners.UnityFixedUpdateEvent fixedUpdateEvent) {
      // Does nothing until a status has been set. Because checkReadyToDisable later nulls
      // loadingStatus, the updates also stop once the delayed Disable has run.
      if (Enabled && loadingStatus != null) {
        UpdateProgress(loadingStatus.Progress);
        if (loadingStatus.IsDone && CanDisableLoadingScreen()) {
          SetLoadingComplete(true);
        }
        checkReadyToDisable();
      }
    }

    private void checkReadyToDisable() {
      // Schedules one Disable after REPEATING_TIME_MS. If the status stops being done while that
      // task is pending, the else branch clears the flag so that a later completion can schedule
      // again.
      if (loadingStatus.IsDone && CanDisableLoadingScreen() && !taskedToDisable) {
        taskedToDisable = true;
        taskManager.AddTask(() => {
          // Checks the status again when the task runs, because it may have been replaced, nulled
          // or no longer done during the delay.
          if (loadingStatus != null && loadingStatus.IsDone) {
            taskedToDisable = false;
            Debug.Log("Loading Status: " + loadingStatus.Name);
            loadingStatus = null;
            Disable();
          }

        }, REPEATING_TIME_MS);
      }
      else if (taskedToDisable && !loadingStatus.IsDone) { taskedToDisable = false; }
    }

    private float fakeTime = 0;

    public void UpdateProgress(float progress) {
      float resultProgress = GetFakeProgress(progress);
      View.GetElement<IElementSlider>(ElementsViewCommonLoading.ProgressBarLoading).SetValue(resultProgress);
    }

    /// <summary>
    /// Adds the accumulated fakeTime to the real progress, then grows fakeTime by
    /// RealTime.deltaTime/30 while the sum is below 0.9 and by deltaTime/90 after that. For
    /// example, with progress 0.5, fakeTime 0.1 and deltaTime 0.03, it returns 0.6 and fakeTime
    /// becomes 0.101.
    /// </summary>
    private float GetFakeProgress(float progress) {
      float fakeProgress = progress + this.fakeTime;
      float timeIncrement;
      if (fakeProgress < 0.9f) { timeIncrement = RealTime.deltaTime/30f; }
      else { timeIncrement = RealTime.deltaTime/90f; }
      fakeTime += timeIncrement;
      return fakeProgress;
    }

    /// <summary>
    /// Returns Enabled, so the result handed back to the repeating task turns false once the view
    /// is disabled.
    /// </summary>
    private bool updateLoadingText() {
      View.GetElement<IElementLabel>(ElementsViewCommonLoading.LabelLoading).UpdateGameDataParams(getDots());
      return Enabled;
    }

    /// <summary>
    /// Traced from 1, successive calls return ".", "..", "..." and then, because dotCount has
    /// reached 4 and is reset, "." again.
    /// </summary>
    private string getDots() {
      dotCount = dotCount > 3 ? 1 : dotCount;
      string s = string.Concat(Enumerable.Repeat(".", dotCount).ToArray());
      dotCount++;

      return s;
    }
  }
}
