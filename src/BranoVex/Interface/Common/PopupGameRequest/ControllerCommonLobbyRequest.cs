/*
 * Abstract lobby widget that shows one request at a time, with next and previous navigation plus
 * accept and reject. Subclasses provide the elements, the four click handlers, HandleNewRequest
 * and UpdateView. LoadRequest records the current request, fills the name and image, and activates
 * the view if it was hidden. OnLobbyEnabled lets the lobby trigger a redraw.
 */
using BranoVex.EventDispatcher;
using BranoVex.Friend.Event;
using BranoVex.Image;
using BranoVex.InviteFriend;
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupGameRequest
{
	public abstract class ControllerCommonLobbyRequest : GuiDynamicController
	{
        protected readonly IServiceImage ServiceImage;
        protected readonly IServiceFriend ServiceFriend;
        
        
        public ControllerCommonLobbyRequest(IGuiService guiService, GuiView view, IServiceFriend serviceFriend,
    IServiceImage serviceImage) : base(guiService, view)
        {
            ServiceImage = serviceImage;
            ServiceFriend = serviceFriend;
        }
        
        /// <summary>
        /// The request currently on display; only LoadRequest sets these.
        /// </summary>
        protected BranoVex.Friend.FriendData FriendData;
        protected TypeRequest TypeRequest;

        protected abstract IElementLabel LabelName { get; }
        protected abstract IElementLabel LabelTitle { get; }

        protected abstract IElementButton ButtonNext { get; }
        protected abstract IElementButton ButtonAccept { get; }
        protected abstract IElementButton ButtonReject { get; }
        protected abstract IElementTexture ImagePlayer { get; }
        protected abstract IElementButton ButtonPrevious { get; }

        public abstract void HandleNewRequest();
        
        protected abstract void UpdateView();
        
        /// <summary>
        /// Called from outside when the lobby becomes enabled, to redraw through the subclass's
        /// UpdateView.
        /// </summary>
        public void OnLobbyEnabled()
        {
            UpdateView();
        }
        
        protected override void RegisterClickHandler()
		{
			ButtonNext.Register(OnClickNext, false);
			ButtonAccept.Register(OnClickAccept, false);
			ButtonReject.Register(OnClickReject, false);
            ButtonPrevious.Register(OnClickPrevious, false);
		}

        protected void LoadRequest(BranoVex.Friend.FriendData friendData, TypeRequest typeRequest)
        {            
            TypeRequest = typeRequest;
            FriendData = friendData;
            // friendData is dereferenced here, so it must not be null.
            LabelName.SetText(friendData.Name);

            // The texture is applied in the callback once the image service supplies it.
            ServiceImage.GetGamePlayerProfileImage(texture => ImagePlayer.SetTexture(texture), friendData.FacebookId);            

            // The view is activated only if it is inactive, so loading a request also reveals a
            // hidden widget.
            if (!View.gameObject.activeSelf)
            {
                View.gameObject.SetActive(true);
            }
        }

        protected abstract void OnClickNext(GuiElement el);
        protected abstract void OnClickAccept(GuiElement el);
        protected abstract void OnClickReject(GuiElement el);
        protected abstract void OnClickPrevious(GuiElement el);
    }
}
