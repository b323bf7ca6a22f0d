/*
 * Controls the in-game menu popup. It closes itself when the game table controller reports that
 * the table is disabled. Going back to the lobby closes the menu first, then opens the leave-table
 * confirmation.
 */
using System;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Common.PopupMenu;
using BranoVex.Interface.Common.Util;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Purchase;
using Rummy.GameTable;
using Rummy.GameTable.Interface;
using Rummy.Interface;
using Rummy.PopupGameRequest;

namespace Rummy.PopupMenu.Interface
{
    [Singleton]
    public class ControllerPopupMenu : ControllerCommonPopupMenu
    {
        private readonly IServiceGameTable serviceGameTable; // constructor parameter
        /// <summary>
        /// Used only to get the table's disabled notification.
        /// </summary>
        private readonly ControllerGameTable controllerGameTable;

        [Inject]
        public ControllerPopupMenu(IGuiService guiService, IServiceGameTable serviceGameTable, ControllerGameTable controllerGameTable)
            : base(guiService)
        {
            this.serviceGameTable = serviceGameTable;
            this.controllerGameTable = controllerGameTable;
        }

        protected override void SetupInterface()
        {
            // The Enabled check keeps the handler from disabling a menu that is already closed.
            controllerGameTable.RegisterDisabledEvent(() => {
                if (Enabled)
                {
                    Disable();
                }
            }, false);
        }

        protected override void OnClickBackToLobby(GuiElement el)
        {
            // The menu is closed first, then LeaveTable is handed to the confirmation popup as its
            // action instead of being called here.
            OnClickCancel(el);
            GuiService.ShowLeaveGameTableConfirmationPopup(serviceGameTable.LeaveTable);
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupMenu;
        }

    }
}
