/*
 * Requests a player's profile from the server and resends the request every 5000 ms until a
 * response for that id arrives; subclasses handle responses in OnProfileReceived.
 */
using Calleza.Packets;
using BranoVex.Image;
using BranoVex.Interface;
using BranoVex.InviteFriend;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.EventDispatcher;

namespace BranoVex.Profile
{
    public abstract class ServiceProfile
    {
        protected readonly IGuiService GuiService;
        protected readonly IServiceImage ServiceImage;
        protected readonly IServiceFriend ServiceFriend;
        protected readonly GlobalEventDispatcher EventDispatcher;

        readonly Connection connection;
        readonly UnityTaskManager taskManager;

        long requestId;
        bool receivedFromServer;

        public ServiceProfile(IGuiService guiService, IServiceImage serviceImage, IServiceFriend serviceFriend, UnityTaskManager taskManager, Connection connection, GlobalEventDispatcher eventDispatcher)
        {
            GuiService = guiService;
            this.connection = connection;
            this.taskManager = taskManager;

            ServiceImage = serviceImage;
            ServiceFriend = serviceFriend;
            EventDispatcher = eventDispatcher;
        }

        /// <summary>
        /// requestId and receivedFromServer are shared by every loop, so a second call switches any
        /// loop still running to the new id as well.
        /// </summary>
        protected void RequestProfile(long friendId)
        {
            requestId = friendId;
            receivedFromServer = false;		
            taskManager.AddRepetableTask(() =>
			{
                if (!receivedFromServer)
				{
				    RequestProfile();
				}
				return !receivedFromServer;
            }, 5000, true);
        }

        void RequestProfile()
        {
            connection.SendPacket(new CM_PROFILE_REQUEST{uniqueId = requestId});            
        }

        [PacketListener]
        protected void PacketProfileReceived(SM_PROFILE_RESPONSE packet)
        {
            // Only a response whose uniqueId matches the latest requested id stops the resending;
            // a response for another id sets the flag back to false, and every response reaches
            // OnProfileReceived.
            receivedFromServer = (packet.playerInfo.uniqueId == requestId);
            OnProfileReceived(packet);
        }

        protected abstract void OnProfileReceived(SM_PROFILE_RESPONSE packet);
    }
}
