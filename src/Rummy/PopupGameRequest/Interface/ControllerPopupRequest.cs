/*
 * Runs the list popup of pending requests as a singleton, mapping the common popup's element enums
 * to this game's view. It keeps the scroll list in step with game request events. Rows are spawned
 * from the ItemRequest pool, filled with the sender's friend data and added to List. After each
 * change, the scroll position is reset and the title count refreshed. The count adds friend and
 * game requests together, and reaching zero closes the popup.
 */
using System;
using System.Linq;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.InviteFriend;
using BranoVex.Interface;
using BranoVex.Interface.Views;
using BranoVex.Interface.Common.PopupGameRequest;
using Calleza.Packets;
using Rummy.Interface;
using Rummy.PopupGameRequest.Event;
using BranoVex.EventDispatcher;
using UnityEngine;

namespace Rummy.PopupGameRequest.Interface
{
    [Singleton]
    public class ControllerPopupRequest : ControllerCommonPopupRequest
    {
        private readonly IServiceGameRequest serviceRequest;

        [Inject]
        public ControllerPopupRequest(
            IGuiService guiService,
            IServiceFriend serviceFriend,
            IServiceGameRequest serviceRequest,
            ItemRequest poolRequest
        ) : base(guiService, serviceFriend, poolRequest)
        {
            this.serviceRequest = serviceRequest;
        }

        protected override Enum EnumCancel()
        {
            return ElementsViewCommonPopupGameRequest.ElementButtonCancel;
        }

        protected override Enum EnumTint()
        {
            return ElementsViewCommonPopupGameRequest.ElementButtonTint;
        }

        protected override Enum EnumScroll()
        {
            return ElementsViewCommonPopupGameRequest.ElementScrollRequest;
        }

        protected override Enum EnumTitle()
        {
            return ElementsViewCommonPopupGameRequest.ElementLabelRequest;
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupRequest;
        }

        /// <summary>
        /// The count is the friend service's RequestCount plus the game request service's Count;
        /// for example, 2 friend requests and 1 game request give 3. The title format receives an
        /// empty suffix at 0 and "s" otherwise, followed by the count.
        /// </summary>
        protected override void UpdateRequestCount()
        {
            var requestCount = ServiceFriend.RequestCount + serviceRequest.Count;
            LabelTitle.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.ViewCommonPopupRequest_Request_MessageTitle,
               requestCount == 0 ?  string.Empty : "s", requestCount));
            Debug.Log("Updating request count to " + requestCount);

            // Closing at zero also runs from the event handlers below, so removing the last row
            // dismisses the popup.
            if (requestCount == 0)
            {
                OnClickCancel(null);
            }
        }

        [EventListener]
        private void HandlePendingGameRequest(EventLoadedGameRequests evt)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupRequest>(() =>
            {
                // Builds one row per loaded request into an array, then adds them all in a single
                // AddItems call before the scroll reset and count update.
                var controllers = new ControllerCommonDynamicRequest[evt.Requests.Length];
                for (var i = 0; i < evt.Requests.Length; i++)
                {
                    var controller = PoolRequest.SpawnItem();
                    controller.UpdateRequest(ServiceFriend.GetFriend(evt.Requests[i].friendId), TypeRequest.GameRequest);
                    controllers[i] = controller;
                }

                List.AddItems(controllers);
                Scroll.ResetPosition();
                UpdateRequestCount();
            });
        }

        [EventListener]
        private void HandleNewGameRequest(EventReceivedGameRequest evt)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupRequest>(() =>
            {
                var controller = PoolRequest.SpawnItem();
                controller.UpdateRequest(ServiceFriend.GetFriend(evt.Request.friendId), TypeRequest.GameRequest);
                List.AddItems(controller);
                Scroll.ResetPosition();
                UpdateRequestCount();
            });
        }

        [EventListener]
        private void HandleRespondedGameRequest(EventRespondedGameRequest evt)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupRequest>(() =>
            {
                // Removes every row whose friend id matches the answered request, so all rows from
                // that sender go at once.
                List.RemoveItems(List.Where(c => c.FriendData.Id == evt.Request.friendId), true);
                UpdateRequestCount();

                // Accepting closes the popup even when other requests remain. Rejecting leaves it
                // open unless the count dropped to zero above.
                if (evt.Accept)
                {
                    OnClickCancel(null);
                }
            });
        }

    }
}
