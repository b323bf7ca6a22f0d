/*
 * Binds one cloned request row to its element enums and sends the player's answer. The base class
 * drives the row, and these overrides name which clone elements act as the accept and reject
 * buttons, the profile image, the description and the player name. RespondRequest picks the
 * service by TypeRequest. Both paths key the answer by the sender's FriendData.Id.
 */
using System;
using BranoVex.Image;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupGameRequest;
using BranoVex.InviteFriend;
using Rummy.Interface.Views;
using CmnTools.Suice;

namespace Rummy.PopupGameRequest.Interface
{
    public sealed class ControllerDynamicRequest : ControllerCommonDynamicRequest
    {
        private readonly IServiceGameRequest serviceRequest;

        public ControllerDynamicRequest(
            IGuiService guiService,
            GuiView view,
            IServiceFriend serviceFriend,
            IServiceGameRequest serviceRequest,
            IServiceImage serviceImage
        ) : base(guiService, view, serviceFriend, serviceImage)
        {
            this.serviceRequest = serviceRequest;
        }

        protected override Enum EnumAccept()
        {
            return ElementsCloneDynamicRequest.ElementButtonRequestAccept;
        }

        protected override Enum EnumImage()
        {
            return ElementsCloneDynamicRequest.ElementTextureProfileImage;
        }

        protected override Enum EnumDescription()
        {
            return ElementsCloneDynamicRequest.ElementLabelRequestType;
        }

        protected override Enum EnumPlayerName()
        {
            return ElementsCloneDynamicRequest.ElementLabelRequestName;
        }
        
        protected override Enum EnumReject()
        {
            return ElementsCloneDynamicRequest.ElementButtonRequestCancel;
        }

        /// <summary>
        /// Only GameRequest goes to the game request service; any other TypeRequest, FriendRequest
        /// included, is answered as a friend invitation.
        /// </summary>
        protected override void RespondRequest(bool accept)
        {
            if (TypeRequest == TypeRequest.GameRequest)
            {
                serviceRequest.SendGameInvitationResponse(FriendData.Id, accept);
            }
            else
            {
                ServiceFriend.SendFriendInvitationResponse(FriendData.Id, accept);
            }
        }
    }
}
