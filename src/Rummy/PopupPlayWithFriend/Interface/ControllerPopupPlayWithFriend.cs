/*
 * Controls the popup where the player picks friends to call to the current table. Its elements are
 * looked up from the view on every read, not cached. SetupInterface runs the base setup first. It
 * then registers a handler that closes the popup when the game table is disabled. The scroll
 * controller gets the game request service, the row pool and all of the popup's elements, and it
 * is initialized before the base receives it.
 */
using System;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Auth;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupPlayWithFriend;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.InviteFriend;
using BranoVex.SocialPlatforms.Facebook;
using Rummy.GameTable.Interface;
using Rummy.Interface;
using Rummy.PopupGameRequest;

namespace Rummy.PopupPlayWithFriend.Interface
{
    [Singleton]
    public class ControllerPopupPlayWithFriend : ControllerCommonPopupPlayWithFriend
    {
        /// <summary>
        /// Passed only to the scroll controller, which sends the table invitations through it.
        /// </summary>
        private readonly IServiceGameRequest serviceRequest; // constructor parameter

        /// <summary>
        /// Used only to get the table's disabled notification.
        /// </summary>
        private readonly ControllerGameTable controllerGameTable;

        [Inject]
        public ControllerPopupPlayWithFriend(IGuiService guiService, IServiceFriend serviceFriend, IServiceLogin serviceLogin, ItemPlayWithFriend poolPlayWithFriend, IServiceGameRequest serviceRequest, IServiceFacebook serviceFacebook, ControllerGameTable controllerGameTable)
            : base(guiService, serviceFriend, serviceLogin, serviceFacebook, poolPlayWithFriend)
        {
            this.serviceRequest = serviceRequest;
            this.controllerGameTable = controllerGameTable;
        }

        protected override IElementButton ButtonSearch
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupPlayWithFriend.ElementButtonSearch); }
        }

        protected override IElementScroll ScrollPlay
        {
            get { return View.GetElement<IElementScroll>(ElementsViewCommonPopupPlayWithFriend.ElementScrollPlayWithFriend); }
        }

        protected override IElementButton ButtonCallToTable
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupPlayWithFriend.ElementButtonCallToTable); }
        }

        protected override IElementInputLabel InputLabelSearch
        {
            get { return View.GetElement<IElementInputLabel>(ElementsViewCommonPopupPlayWithFriend.ElementInputSearch); }
        }

        protected override IElementCheckbox CheckboxSelectAll
        {
            get { return View.GetElement<IElementCheckbox>(ElementsViewCommonPopupPlayWithFriend.ElementCheckboxSelectAll); }
        }

        protected override void SetupInterface()
        {
            // The base setup runs first, before this popup adds its own close-on-disable handler.
            base.SetupInterface();

            // Closes the popup only if it is still open when the table is disabled.
            controllerGameTable.RegisterDisabledEvent(() => {
                if (Enabled)
                {
                    Disable();
                }
            }, false);
        }

        protected override ControllerCommonScrollPlayWithFriend InstantiatePlayWithFriendScroll()
        {
            // Every element getter is read here, so the view must be loaded before the scroll is
            // built.
            var controller = new ControllerScrollPlayWithFriend(GuiService, ServiceFriend, serviceRequest, PoolPlayWithFriend, ScrollPlay, InputLabelSearch, ButtonSearch, CheckboxSelectAll, ButtonCallToTable);
            // Initialize runs before the controller is returned, so the base always gets a ready
            // scroll.
            controller.Initialize();
            return controller;
        }

        protected override Enum EnumInviteFriend()
        {
            return ElementsViewCommonPopupPlayWithFriend.ElementButtonInviteFriend;
        }

        protected override Enum EnumCancel()
        {
            return ElementsViewCommonPopupPlayWithFriend.ElementButtonCancel;
        }

        protected override Enum EnumTint()
        {
            return ElementsViewCommonPopupPlayWithFriend.ElementButtonTint;
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupPlayWithFriend;
        }
    }
}
