/*
 * Drives the lobby's single request panel. The panel shows one pending friend or game request at a
 * time and lets the player page through them, accept or reject. Every navigation path goes through
 * CheckRequests, which serves friend requests while any exist and falls back to game requests only
 * when there are none. When both queues are empty, it hides the panel. The two services hold the
 * cursor for each queue. This class only asks them for the first, next, previous or
 * current-or-next item and loads it into the shared title, name and image through LoadRequest.
 */
using BranoVex.Data;
using BranoVex.Image;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupGameRequest;
using BranoVex.Interface.Element;
using BranoVex.InviteFriend;
using BranoVex.Localization;
using Calleza.Packets;
using Rummy.Interface.Views;
using UnityEngine;
namespace Rummy.PopupGameRequest.Interface
{
    public class ControllerLobbyRequest : ControllerCommonLobbyRequest
    {
        private readonly IServiceGameRequest serviceRequest;

        public ControllerLobbyRequest(
            IGuiService guiService,
            GuiView view,
            IServiceFriend serviceFriend,
            IServiceGameRequest serviceRequest,
            IServiceImage serviceImage
        ) : base(guiService, view, serviceFriend, serviceImage)
        {
            this.serviceRequest = serviceRequest;
        }

        protected override IElementLabel LabelTitle
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsDynamicGameRequest.ElementLabelTitle);
            }
        }

        protected override IElementLabel LabelName
        {
            get
            {
                return View.GetElement<IElementLabel>(ElementsDynamicGameRequest.ElementLabelRequestName);
            }
        }

        protected override IElementTexture ImagePlayer
        {
            get
            {
                return View.GetElement<IElementTexture>(ElementsDynamicGameRequest.ElementRequestImage);
            }
        }

        protected override IElementButton ButtonNext
        {
            get
            {
                return View.GetElement<IElementButton>(ElementsDynamicGameRequest.ElementButtonRequestRight);
            }
        }

        protected override IElementButton ButtonAccept
        {
            get
            {
                return View.GetElement<IElementButton>(ElementsDynamicGameRequest.ElementButtonRequestAccept);
            }
        }

        protected override IElementButton ButtonPrevious
        {
            get
            {
                return View.GetElement<IElementButton>(ElementsDynamicGameRequest.ElementButtonRequestLeft);
            }
        }

        protected override IElementButton ButtonReject
        {
            get
            {
                return View.GetElement<IElementButton>(ElementsDynamicGameRequest.ElementButtonRequestCancel);
            }
        }

        /// <summary>
        /// Only registers click handlers; no request is loaded until UpdateView or HandleNewRequest
        /// runs.
        /// </summary>
        public override void Initialize()
        {
            RegisterClickHandler();
        }

        /// <summary>
        /// Refreshes only while the panel is hidden, so a request the player is already looking at
        /// is not replaced when another one arrives.
        /// </summary>
        public override void HandleNewRequest()
        {
            if (!View.gameObject.activeSelf)
            {
                UpdateView();
            }
        }

        protected override void OnClickAccept(GuiElement el)
        {
            RespondRequest(true);
        }

        protected override void OnClickReject(GuiElement el)
        {
            RespondRequest(false);
        }

        /// <summary>
        /// Loads the first request of whichever queue CheckRequests picks. It then turns on the
        /// main menu banner ad if its handler instance exists.
        /// </summary>
        protected override void UpdateView()
        {
            CheckRequests(
                () =>
            {
                LoadFriendRequest(ServiceFriend.GetFirstRequest());
            },
                () =>
            {
                LoadGameRequest(serviceRequest.GetFirstRequest());
            });

            if (Rummy.BannerAds.BannerAdHandler.Instance != null)
            {
                Rummy.BannerAds.BannerAdHandler.Instance.EnableMainMenuAd();
            }
        }

        /// <summary>
        /// Paging follows the same priority as CheckRequests, so it stays within the friend queue
        /// while that queue is not empty.
        /// </summary>
        protected override void OnClickNext(GuiElement el)
        {
            CheckRequests(
                () =>
            {
                LoadFriendRequest(ServiceFriend.GetNextRequest());
            },
                () =>
            {
                LoadGameRequest(serviceRequest.GetNextRequest());
            });
        }

        protected override void OnClickPrevious(GuiElement el)
        {
            CheckRequests(
                () =>
            {
                LoadFriendRequest(ServiceFriend.GetPreviousRequest());
            },
                () =>
            {
                LoadGameRequest(serviceRequest.GetPreviousRequest());
            });
        }

        /// <summary>
        /// Answers the request at the service cursor for the type currently shown, then reloads
        /// from current-or-next. If that answer emptied both queues, CheckRequests hides the panel.
        /// </summary>
        private void RespondRequest(bool accept)
        {
            if (TypeRequest == TypeRequest.FriendRequest)
            {
                ServiceFriend.RespondToCurrentRequest(accept);
            }
            else
            {
                serviceRequest.RespondToCurrentRequest(accept);
            }

            // After the last friend request is answered, this reload switches the panel over to
            // game requests if any remain.
            CheckRequests(
                () =>
            {
                LoadFriendRequest(ServiceFriend.GetCurrentOrNextRequest());
            },
                () =>
            {
                LoadGameRequest(serviceRequest.GetCurrentOrNextRequest());
            });
        }

        /// <summary>
        /// Friend requests take priority. For example, with 2 friend requests and 3 game requests,
        /// the panel shows and pages only the two friend requests until both are answered. Each
        /// callback runs only when its queue is not empty.
        /// </summary>
        private void CheckRequests(System.Action getFriendRequestCallback, System.Action getGameRequestCallback)
        {
            if (!ServiceFriend.HasNoRequests())
            {
                getFriendRequestCallback();
            }
            else if (!serviceRequest.HasNoRequests())
            {
                getGameRequestCallback();
            }
            else
            {
                Debug.Log("No game or friend requests");
                View.gameObject.SetActive(false);
            }
        }

        private void LoadFriendRequest(FriendDataBasePacketData friendRequest)
        {
            LabelTitle.SetGameDataText(GameDataKeyHelper.ToLocalizationText(BranoVex.Interface.Views.GameDataKey.Lobby_FriendRequest_Title));
            LoadRequest(ServiceFriend.CreateFriendData(friendRequest), TypeRequest.FriendRequest);
        }

        /// <summary>
        /// The name and image come from the sender's friend record, looked up by
        /// gameRequest.friendId, not from the request itself.
        /// </summary>
        private void LoadGameRequest(GameRequest gameRequest)
        {
            LabelTitle.SetGameDataText(GameDataKeyHelper.ToLocalizationText(BranoVex.Interface.Views.GameDataKey.Lobby_GameRequest_Title));
            LoadRequest(ServiceFriend.GetFriend(gameRequest.friendId), TypeRequest.GameRequest);
        }
    }
}
