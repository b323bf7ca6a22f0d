/*
 * Helpers on IGuiService show localized confirmation popups for quitting the app and leaving a
 * game table. A GameObject helper switches its child colliders on or off.
 */
using System;
using BranoVex.Data;
using BranoVex.Interface.Views;
using BranoVex.Interface.Common.Lobby;
using BranoVex.Interface.Common.PopupConfirmation;
using UnityEngine;

namespace BranoVex.Interface.Common.Util
{
	public static class CommonGuiPopupExtensions
	{

        public static void ShowLeaveGameConfirmationPopup(this IGuiService guiService)
        {
            // Confirming calls Application.Quit. All four texts come from GameDataKey
            // localization.
            guiService.ShowConfirmationPopup(new PopupCommonConfirmationData()
            {
                Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.Lobby_ConfirmExitGame_Title),
                Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.Lobby_ConfirmExitGame_Message),
                ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonYes),
                DeclineButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonNo)
            }, Application.Quit);
        }

        public static void ShowLeaveGameTableConfirmationPopup(this IGuiService guiService, Action confirmationAction)
        {
            guiService.ShowConfirmationPopup(new PopupCommonConfirmationData
            {
                ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_LeaveConfirmation_ButtonLeave),
                DeclineButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_LeaveConfirmation_ButtonStay),
                Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_LeaveConfirmation_Message),
                Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_LeaveConfirmation_MessageTitle)
            }, () =>
            {
                // The lobby view is opened before the caller's action runs.
                guiService.OpenView<ControllerCommonLobby>();
                confirmationAction.Invoke();
            });
        }
        public static void EnableColliders(this GameObject go, bool state)
        {
            // GetComponentsInChildren without includeInactive skips colliders on inactive objects,
            // so those keep their previous state.
            foreach (var collider in go.GetComponentsInChildren<Collider>())
                collider.enabled = state;
        }
	}
}
