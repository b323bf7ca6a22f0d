/*
 * Abstract popup listing friend requests, together with the pool that supplies its items.
 * SetupInterface builds List over the subclass's scroll element. Three event listeners react to
 * loaded, newly received and answered requests. Each one hands its work to
 * GuiService.ExecuteWhenPopupIsEnabled for this popup type. Items come from PoolRequest and are
 * filled through UpdateRequest. After every change the subclass's UpdateRequestCount runs.
 */
using System;
using System.Linq;
using BranoVex.EventDispatcher;
using BranoVex.Friend.Event;
using BranoVex.Image;
using BranoVex.InviteFriend;
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupGameRequest
{
	public abstract class ControllerCommonPopupRequest : GuiPopupController
	{
        protected readonly IServiceFriend ServiceFriend;
        protected readonly PoolManagerRequest PoolRequest;
        /// <summary>
        /// Null until SetupInterface runs; every listener lambda relies on it.
        /// </summary>
        protected ControllerCommonListRequest List;
		
		public ControllerCommonPopupRequest(IGuiService guiService, IServiceFriend serviceFriend,
            PoolManagerRequest poolRequest) :
			base(guiService)
		{
			PoolRequest = poolRequest;
			ServiceFriend = serviceFriend;
		}
		
		protected abstract Enum EnumTint();
	    protected abstract Enum EnumTitle();
	    protected abstract Enum EnumCancel();
        protected abstract Enum EnumScroll();
	    protected IElementLabel LabelTitle { get { return View.GetElement<IElementLabel>(EnumTitle()); } }
        protected IElementScroll Scroll { get { return View.GetElement<IElementScroll>(EnumScroll()); } }
		protected abstract void UpdateRequestCount();

		protected override void SetupInterface()
		{
            Debug.Log("Setup Interface for Common Popup Request");
			List = new ControllerCommonListRequest(Scroll);	
		}
		
		protected override void RegisterClickHandler()
		{
            View.GetElement<IElementButton>(EnumTint()).Register(OnClickCancel, false);
            View.GetElement<IElementButton>(EnumCancel()).Register(OnClickCancel, false);
		}

		[EventListener]
		protected void HandlePendingFriendRequest(EventLoadedFriendRequests evt)
		{
			// The work is passed as a lambda to run through the service's popup-enabled hook.
			GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupRequest>(() =>
			{
				// The array matches the event's length and is added in one call. An empty event
				// adds nothing but still resets the scroll and the count.
				var controllers = new ControllerCommonDynamicRequest[evt.FriendRequests.Length];
				for (int i = 0; i < evt.FriendRequests.Length; i++)
				{
					var controller = PoolRequest.SpawnItem();
					// Every item in a loaded batch is marked as a friend request.
					controller.UpdateRequest(ServiceFriend.CreateFriendData(evt.FriendRequests[i]), TypeRequest.FriendRequest);
					controllers[i] = controller;
				}
				List.AddItems(controllers);
				Scroll.ResetPosition();
				UpdateRequestCount();
			});
		}

		[EventListener]
		protected void HandleNewFriendRequest(EventReceivedFriendRequest evt)
		{
			GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupRequest>(() =>
			{
				var controller = PoolRequest.SpawnItem();
				controller.UpdateRequest(ServiceFriend.CreateFriendData(evt.RequestedFriend), TypeRequest.FriendRequest);
				List.AddItems(controller);
				Scroll.ResetPosition();
				UpdateRequestCount();
			});
		}

		[EventListener]
		protected void HandleRespondedFriendRequest(EventRespondedFriendRequest evt)
		{
			GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupRequest>(() =>
			{
			    // Single throws InvalidOperationException unless exactly one listed item has the
			    // answered friend's id, so each id must appear in the list once.
			    List.RemoveItem(List.Where(c => c.FriendData.Id == evt.RequestedFriend.id).Single(), true);
			    UpdateRequestCount();
			});
		}
	}

	/// <summary>
	/// Pool of request items that stores the GUI, image and friend services for concrete
	/// subclasses. SpawnItem returns a clone with no data, so callers must follow it with
	/// UpdateRequest.
	/// </summary>
	public abstract class PoolManagerRequest: BranoVex.Interface.PoolManager.PooledDynamicControllerManager<ControllerCommonDynamicRequest>
	{
		protected readonly IGuiService GuiService;
		protected readonly IServiceImage ServiceImage;
		protected readonly IServiceFriend ServiceFriend;

		public PoolManagerRequest(Data.IMappedGameDataManager mappedGameDataManager, BranoVex.Animation.Tween.ITweenFactory tweenFactory, IGuiService guiService, IServiceFriend serviceFriend, IServiceImage serviceImage) : base(mappedGameDataManager, tweenFactory)
		{
			GuiService = guiService;
			ServiceImage = serviceImage;
			ServiceFriend = serviceFriend;
		}

        public ControllerCommonDynamicRequest SpawnItem()
		{
            // Unlike PoolManagerPDM.Spawn, nothing is set on the clone here.
            var controller = CloneController();
		    return controller;
		}

	}
}
