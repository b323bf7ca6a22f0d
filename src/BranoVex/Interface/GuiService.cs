/*
 * Entry point for the interface: it owns view, popup and dynamic services and forwards opening,
 * closing and queries to them. Registering a view or a popup hooks its enabled and disabled
 * events, so activeControllers lists what is currently shown. Opening a view or popup wraps the
 * caller's callback so that, once it is enabled, the controller is also registered with the back
 * button service if it handles the back button. Initialize must run for spinner requests from the
 * popup service to open the spinner view.
 */
using System;
using System.Collections.Generic;
using BranoVex.Interface.BackManager;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Common.Spinner;
using BranoVex.Util;
using BranoVex.Util.Precondition;
using CmnTools.Suice;
using UnityEngine;

namespace BranoVex.Interface {
  /**
   * For signals tied to injection.
   */
  [Singleton]
  public class GuiService : InitializeDependency, IGuiService {
    private readonly IGuiViewFactory guiViewFactory;
    private readonly IServiceBackButton serviceBackButton;

    /// <summary>
    /// Filled in enable order and trimmed on disable by the events hooked in RegisterView and
    /// RegisterPopup.
    /// </summary>
    private readonly List<GuiViewController> activeControllers = new List<GuiViewController>();
    private readonly GuiViewService viewService = new GuiViewService();
    private readonly GuiPopupService popupService = new GuiPopupService();
    private readonly GuiDynamicService dynamicService = new GuiDynamicService();

    [Inject]
    public GuiService(
      IGuiViewFactory guiViewFactory,
      IServiceBackButton serviceBackButton
    ) {
      this.guiViewFactory = guiViewFactory;
      this.serviceBackButton = serviceBackButton;
    }

    public void Initialize() {
      // Without this, ShowSpinnerCallback stays null and popup requests with showSpinner open no
      // spinner.
      popupService.ShowSpinnerCallback += HandleShowSpinnerEvent;
    }

    private void HandleShowSpinnerEvent(LoadingStatus loadingStatus) {
      // closeOthers is false, so the spinner opens without closing the views already shown.
      OpenView<ControllerCommonSpinner>(c => {
        c.SetLoadingStatus(loadingStatus);
      }, false);
    }

    public void RegisterView(GuiViewController view) {
      viewService.RegisterController(view);
      view.RegisterEnabledEvent(() => activeControllers.Add(view));
      view.RegisterDisabledEvent(() => activeControllers.Remove(view));
    }

    public void RegisterPopup(GuiPopupController popup) {
      popupService.RegisterController(popup);
      popup.RegisterEnabledEvent(() => activeControllers.Add(popup));
      popup.RegisterDisabledEvent(() => activeControllers.Remove(popup));
    }

    public void ShowGenericPopup(
      PopupCommonMessageData popupData,
      bool forceShow = false,
      Action<ControllerCommonPopupMessage> onEnabledCallback = null,
      Action onCloseCallback = null) {
      popupService.ShowGenericPopup(popupData, forceShow, onEnabledCallback, onCloseCallback);
    }

    public void ShowConfirmationPopup(
      PopupCommonConfirmationData popupData,
      Action onConfirmAction,
      bool forceShow = false,
      Action<ControllerCommonPopupConfirmation> onEnabledCallback = null,
      Action onDeclineAction = null) {
      // A confirmation popup needs a confirm action; the decline action may be null.
      Preconditions.CheckNotNullCondition(onConfirmAction, "ConfirmationPopup Must have an onConfirmAction!");
      popupService.ShowConfirmationPopup(popupData, onConfirmAction, forceShow,
        onEnabledCallback, onDeclineAction);
    }

    public LoadingStatus OpenView<T>(Action<T> onEnabledCallback = null, bool closeOthers = true)
      where T : GuiViewController {
      return viewService.Open<T>(openedView => {
        if (onEnabledCallback != null) {
          onEnabledCallback(openedView);
        }
        // Runs after the caller's callback, once the view is enabled.
        AttemptToRegisterBackButtonHandler(openedView);
      }, closeOthers);
    }

    public void RefreshWidgetLayers() {     
      // Searches for the object tagged "UIRoot" on every call.
      GameObject.FindGameObjectWithTag("UIRoot").GetComponent<WidgetDepthTool>().Refresh();
    }

    public bool IsViewOpen<T>() where T : GuiViewController {
      return viewService.IsViewOpen<T>();
    }

    public bool IsViewCached<T>() {
      // True once the registered controller for T holds a loaded view.
      return viewService.GetController<T>().View != null;
    }

    public void ClearPopups() {
      // Only the waiting popups are dropped; the one shown stays open.
      popupService.ClearWaitQueue();
    }

    public List<GuiPopupController> GetPopups() {
      return popupService.GetControllers();
    }

    public void OpenPopup<T>(
      Action<T> onEnabledCallback = null, bool forceShow = false, 
      bool showSpinner = false) where T : GuiPopupController {
      popupService.Open<T>(openedPopup => {
        if (onEnabledCallback != null) {
          onEnabledCallback(openedPopup);
        }

        AttemptToRegisterBackButtonHandler(openedPopup);
      }, forceShow, showSpinner);
    }

    private void AttemptToRegisterBackButtonHandler(GuiViewController guiViewController) {
      // GuiPopupController implements IBackButtonHandler, so every popup opened through OpenPopup
      // gets registered.
      var backButtonHandler = guiViewController as IBackButtonHandler;
      if (backButtonHandler != null) {
        serviceBackButton.RegisterBackButtonHandler(backButtonHandler);
      }
    }

    public void ClosePopup<T>() where T : GuiPopupController {
      popupService.Close<T>();
    }

    public void RegisterConfirmationPopup(ControllerCommonPopupConfirmation controllerCommonPopupConfirmation) {
      popupService.RegisterConfirmationPopup(controllerCommonPopupConfirmation);
    }

    public void RegisterCommonMessagePopup(
      ControllerCommonPopupMessage controllerCommonPopupMessage) {
      popupService.RegisterCommonMessagePopup(controllerCommonPopupMessage);
    }

    public LoadingStatus LoadView(GuiViewController guiViewController, Action<GuiView> action) {
      return guiViewFactory.LoadView(guiViewController, action);
    }

    public void SetupPrecachedView(GuiViewController guiViewController, Action<GuiView> onLoaded) {
      guiViewFactory.SetupPrecachedView(guiViewController, onLoaded);
    }

    public void ExecuteWhenViewIsEnabled<T>(Action actionToExecute) where T : GuiViewController {
      viewService.GetController<T>().ExecuteWhenEnabled(actionToExecute);
    }

    public void ExecuteWhenPopupIsEnabled<T>(Action actionToExecute) where T : GuiPopupController {
      // Throws KeyNotFoundException when no popup controller is registered under T.
      popupService.GetController<T>().ExecuteWhenEnabled(actionToExecute);
    }
  }
}
