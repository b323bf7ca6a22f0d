/*
 * Tracks whether the server has announced a shutdown: an SM_SET_SHUTDOWN_STATE packet sets the
 * flag and each connected-to-server event clears it. Callers use ShowGenericMessageIfShutdown as a
 * gate. When the flag is set it shows a closable shutdown popup and returns true so the caller can
 * stop; otherwise it shows nothing and returns false.
 */
using CmnTools.Suice;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using BranoVex.Network;
using Calleza.Packets;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Data;
using BranoVex.Interface.Views;
using BranoVex.Network.Event;
using BranoVex.Network.Packets;

namespace BranoVex.Shutdown
{
    [Singleton]
    public class ServiceShutdown : IServiceShutdown
    {
        private readonly IGuiService guiService;

        private bool isShutdown;

        [Inject]
        public ServiceShutdown(IGuiService guiService)
        {
            this.guiService = guiService;
        }

        public bool ShowGenericMessageIfShutdown()
        {
            if (isShutdown)
            {
                guiService.ShowGenericPopup(new PopupCommonMessageData()
                {
                    Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceShutdown_Message),
                    Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceShutdown_MessageTitle),
                    ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonOk),
                    Closable = true,
                });
            }

            return isShutdown;
        }

        [EventListener]
        private void OnConnectedToServer(EventConnectedToServer connectedStateUpdated)
        {
            isShutdown = false;
        }

        [PacketListener]
        private void OnReceiveShutdown(SM_SET_SHUTDOWN_STATE packet)
        {
            // The packet's fields are not read; receiving it is enough.
            isShutdown = true;
        }
    }
}
