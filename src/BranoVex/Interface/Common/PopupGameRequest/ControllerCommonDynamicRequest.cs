/*
 * Pooled list item for one pending request, showing the player's name, a description and a profile
 * image, with accept and reject buttons. Subclasses supply the element keys as enums and implement
 * RespondRequest. UpdateRequest stores the friend data and request type, then redraws. TypeRequest
 * has no state; its two static instances are told apart only by reference.
 */
using System;
using BranoVex.Image;
using BranoVex.Interface.Element;
using BranoVex.InviteFriend;
using BranoVex.Util.Precondition;
using BranoVex.Friend;
using BranoVex.Interface.Views;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupGameRequest
{
    /// <summary>
    /// Marker type: its two instances are compared by reference with ==, since the class defines no
    /// equality of its own.
    /// </summary>
    public class TypeRequest 
    {        
        public static TypeRequest GameRequest = new TypeRequest();
        
        public static TypeRequest FriendRequest =new TypeRequest();

    }

	public abstract class ControllerCommonDynamicRequest : GuiPooledDynamicController
	{
        protected readonly IServiceImage ServiceImage;
        protected readonly IServiceFriend ServiceFriend;

	    public ControllerCommonDynamicRequest(IGuiService guiService, GuiView view, IServiceFriend serviceFriend, IServiceImage serviceImage) : base(guiService, view)
	    {	        
                ServiceImage = serviceImage;
                ServiceFriend = serviceFriend;
	    }
        
        protected abstract Enum EnumImage();
        protected abstract Enum EnumAccept();
        protected abstract Enum EnumReject();
        protected abstract Enum EnumPlayerName();
        protected abstract Enum EnumDescription();

        /// <summary>
        /// Each property looks the element up again on every access, using the key the subclass
        /// supplies.
        /// </summary>
        private IElementTexture Image { get { return View.GetElement<IElementTexture>(EnumImage()); } }
        private IElementButton ButtonAccept { get { return View.GetElement<IElementButton>(EnumAccept()); } }
        private IElementButton ButtonReject { get { return View.GetElement<IElementButton>(EnumReject()); } }
        private IElementLabel LabelPlayerName { get { return View.GetElement<IElementLabel>(EnumPlayerName()); } }
        private IElementLabel LabelDescription { get { return View.GetElement<IElementLabel>(EnumDescription()); } }
        
        public FriendData FriendData { get; private set; }
		protected TypeRequest TypeRequest { get; private set; }

		protected override void RegisterClickHandler()
		{
			ButtonAccept.Register(OnClickAccept, false);
			ButtonReject.Register(OnClickReject, false);
		}

	    void OnClickAccept(GuiElement el)
		{			
	       RespondRequest(true);
		}

	    void OnClickReject(GuiElement el)
		{
            RespondRequest(false);		   
	    }

		protected abstract void RespondRequest(bool accept);

        /// <summary>
        /// This is the only place FriendData and TypeRequest are set, so items spawned from the
        /// pool must pass through here before they show anything.
        /// </summary>
        public void UpdateRequest(FriendData friendData, TypeRequest typeRequest)
        {            
            FriendData = friendData;
			TypeRequest = typeRequest;
            UpdateView();
        }

	    private void UpdateView()
	    {
	        // Rejects a null friendData passed to UpdateRequest before any field of it is read.
	        Preconditions.CheckNotNullCondition(FriendData, "Friend data not set yet!");	        
	        LabelPlayerName.SetText(FriendData.Name);

			// Only FriendRequest gets the friend text; any other value, including null, gets the
			// game request message.
			LabelDescription.SetGameDataText(TypeRequest == TypeRequest.FriendRequest ? Interface.Views.GameDataKey.ViewCommonPopupRequest_FriendRequest_Message : Interface.Views.GameDataKey.ViewCommonPopupRequest_GameRequest_Message, true);
            
            // The image element is updated inside the callback, when the service supplies the
            // texture for this FacebookId.
            ServiceImage.GetGamePlayerProfileImage(texture => Image.SetTexture(texture), FriendData.FacebookId);
	    }
	}
}
