/*
 * Declares the GUI service contract. Views and popups are registered with it and are then opened,
 * closed, cached or queried by controller type, with optional enabled callbacks that receive the
 * typed controller. Generic message and confirmation popups are shown from data objects with
 * confirm, decline and close actions. LoadView and SetupPrecachedView match the IGuiViewFactory
 * members of the same names, and ImplementedBy names GuiService.
 */
using System;
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Util;

namespace BranoVex.Interface
{
    [ImplementedBy(typeof(GuiService))]
    public interface IGuiService
    {
        void RegisterView(GuiViewController view);
        void RegisterPopup(GuiPopupController popup);

        void ShowGenericPopup(
            PopupCommonMessageData popupData,
            bool forceShow = false,
            Action<ControllerCommonPopupMessage> onEnabledCallback = null,
            Action onCloseCallback = null
            );

        void ShowConfirmationPopup(
            PopupCommonConfirmationData popupData,
            Action onConfirmAction,
            bool forceShow = false,
            Action<ControllerCommonPopupConfirmation> onEnabledCallback = null,
            Action onDeclineAction = null
            );

        /// <summary>
        /// closeOthers defaults to true, so callers must pass false explicitly when other views
        /// should stay open.
        /// </summary>
        LoadingStatus OpenView<T>(
            Action<T> onEnabledCallback = null,
            bool closeOthers = true
            ) where T : GuiViewController;

        void ClosePopup<T>() where T : GuiPopupController;

        /// <summary>
        /// forceShow and showSpinner both default to false, so each is opt-in per call.
        /// </summary>
        void OpenPopup<T>(
            Action<T> onEnabledCallback = null,
            bool forceShow = false,
            bool showSpinner = false
            ) where T : GuiPopupController;

        bool IsViewOpen<T>() where T : GuiViewController;
        /// <summary>
        /// Unlike IsViewOpen, this method puts no GuiViewController constraint on T, so any type
        /// argument compiles.
        /// </summary>
        bool IsViewCached<T>();

        void ClearPopups();
        void RefreshWidgetLayers();
        List<GuiPopupController> GetPopups();
        void RegisterConfirmationPopup(ControllerCommonPopupConfirmation controllerCommonPopupConfirmation);
        void RegisterCommonMessagePopup(ControllerCommonPopupMessage controllerCommonPopupMessage);
		LoadingStatus LoadView(GuiViewController guiViewController, Action<GuiView> action);
        void SetupPrecachedView(GuiViewController guiViewController, Action<GuiView> onLoaded);
        /// <summary>
        /// These two helpers take a plain Action, not the typed controller callback that OpenView
        /// and OpenPopup use.
        /// </summary>
        void ExecuteWhenViewIsEnabled<T>(Action actionToExecute) where T : GuiViewController;
        void ExecuteWhenPopupIsEnabled<T>(Action actionToExecute) where T : GuiPopupController;
    }
}
