/*
 * An abstract popup for inviting friends to play. It combines a play-with-friend scroll that the
 * subclass creates with an invite-friend button helper built here. SetupInterface must run before
 * OnEnabled or any friend event, because those paths dereference scrollPlayWithFriend. Each enable
 * resets that scroll. Friend-list events are forwarded to it through
 * GuiService.ExecuteWhenPopupIsEnabled for this popup type. The tint and cancel buttons both close
 * the popup.
 */
using System;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Common.PopupFacebookConnect;
using BranoVex.Interface.Element;
using BranoVex.Animation.Tween;
using UnityEngine;
using BranoVex.InviteFriend;
using BranoVex.Auth;
using BranoVex.Friend.Event;
using BranoVex.SocialPlatforms.Facebook;

namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public abstract class ControllerCommonPopupPlayWithFriend : GuiPopupController
    {
        protected readonly IServiceLogin ServiceLogin;
        protected readonly IServiceFriend ServiceFriend;
        protected readonly IServiceFacebook ServiceFacebook;
        protected readonly PoolManagerPlayWithFriend PoolPlayWithFriend;
        protected abstract IElementScroll ScrollPlay{get;}
        protected abstract IElementButton ButtonSearch{ get;}
        protected abstract IElementButton ButtonCallToTable{ get;}
        protected abstract IElementCheckbox CheckboxSelectAll{ get;}
        protected abstract IElementInputLabel InputLabelSearch {get;}

        private ControllerCommonScrollInviteFriend scrollInviteFriend;
        private ControllerCommonScrollPlayWithFriend scrollPlayWithFriend;

        /// <summary>
        /// Keys locating the tint, cancel and invite-friend buttons in the view.
        /// </summary>
        protected abstract Enum EnumTint();
        protected abstract Enum EnumCancel();
        protected abstract Enum EnumInviteFriend();

        protected abstract ControllerCommonScrollPlayWithFriend InstantiatePlayWithFriendScroll();

        public ControllerCommonPopupPlayWithFriend(IGuiService guiService,
                                                   IServiceFriend serviceFriend,
                                                   IServiceLogin serviceLogin,
                                                   IServiceFacebook serviceFacebook,
                                                   PoolManagerPlayWithFriend poolPlayWithFriend) : base(guiService)
        {
            ServiceLogin = serviceLogin;
            ServiceFriend = serviceFriend;
            ServiceFacebook = serviceFacebook;
            PoolPlayWithFriend = poolPlayWithFriend;
        }

        protected override void OnEnabled()
        {
            // The scroll resets selection and search on every show, so each opening starts with
            // nothing selected and no filter.
            scrollPlayWithFriend.OnEnabled();
        }
        protected override void SetupInterface()
        {
            SetupPlayWithFriend();
            SetupInviteFriend();
        }
        protected override void RegisterClickHandler()
        {
            View.GetElement<IElementButton>(EnumTint()).Register(OnClickCancel);
            View.GetElement<IElementButton>(EnumCancel()).Register(OnClickCancel);
        }

        private void SetupPlayWithFriend()
        {
            // This method does not call Initialize on the scroll returned by the subclass.
            scrollPlayWithFriend = InstantiatePlayWithFriendScroll();
        }
        private void SetupInviteFriend()
        {
            // The invite helper gets the button itself rather than a key, so it never touches the
            // view directly.
            scrollInviteFriend = new ControllerCommonScrollInviteFriend(GuiService,
                                                                        ServiceFacebook,
                                                                        ServiceLogin,
                                                                        View.GetElement<IElementButton>(EnumInviteFriend()));
            scrollInviteFriend.Initialize();
        }

        /// <summary>
        /// Friend events are handed to GuiService.ExecuteWhenPopupIsEnabled for this popup type
        /// rather than applied straight to the scroll. The scroll's own handler is abstract and
        /// defined by the subclass.
        /// </summary>
        [EventListener]
        protected void HandleLoadedFriendsEvent(EventLoadedFriends evt)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupPlayWithFriend>(() =>
                                                                                      {
                                                                                          scrollPlayWithFriend.HandleLoadedFriendsEvent(evt);
                                                                                      });
        }

        [EventListener]
        protected void HandleAddFriendEvent(EventAddFriend evt)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupPlayWithFriend>(() =>
                                                                                      {
                                                                                          scrollPlayWithFriend.HandleAddFriendEvent(evt);
                                                                                      });
        }
        [EventListener]
        protected void HandleRemoveFriendEvent(EventRemoveFriend evt)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerCommonPopupPlayWithFriend>(() =>
                                                                                      {
                                                                                          scrollPlayWithFriend.HandleRemoveFriendEvent(evt);
                                                                                      });
        }
    }
}
