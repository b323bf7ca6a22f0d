/*
 * Drives the game's lobby screen on top of ControllerCommonLobby. It maps the base's element hooks
 * to this view and shows or hides the Points, Pool 101 and Pool 201 tiles from server config
 * flags. Tile clicks become join requests through serviceLobby after any banner ad is hidden.
 * Config values are read once in SetupInterface and again whenever their OnUpdatedEvent fires,
 * with the tile layout redone after each change. Each time the view is enabled, the tiles are
 * renamed into a rank order that differs for new and existing users before the grid updates.
 */
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Image;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Util;
using BranoVex.Util.Extension;
using Rummy.BannerAds;
using Rummy.Config;
using Rummy.Interface;
using Rummy.PopupGameRequest;
using Rummy.PopupGameRequest.Event;
using Rummy.PopupGameRequest.Interface;
using Rummy.PopupIAP.Interface;
using Rummy.PopupInviteFriend;
using Rummy.PopupInviteFriend.Interface;
using Rummy.PopupLeaderboard;
using Rummy.PopupLeaderboard.Interface;
using Rummy.PopupProfile;
using System;
using UnityEngine;
using BranoVex.InviteFriend;
using BranoVex.Network;
using BranoVex.SocialPlatforms.Facebook;
using BranoVex.DailyReward;
using BranoVex.Interface.Common.Lobby;
using BranoVex.Auth;

namespace Rummy.Lobby.Interface
{
    [Singleton]
    public class ControllerLobby : ControllerCommonLobby
    {
        private readonly IServiceLobby serviceLobby;
        private readonly BranoVex.Image.IServiceImage serviceImage;
        private readonly IRummyServerConfig serverConfig;
        private readonly IServiceGameRequest serviceRequest;
        private readonly PopupProfile.RummyServiceProfile serviceProfile;

        [Inject]
        public ControllerLobby(IGuiService guiService,
             IServiceLobby serviceLobby, IServiceDailyReward serviceReward,
             IServiceFacebook serviceFacebook, IServiceLogin serviceLogin,
             IServiceImage serviceImage, IServiceGameRequest serviceRequest,
             IServiceFriend serviceFriend, IRummyServerConfig serverConfig, 
            PopupProfile.RummyServiceProfile serviceProfile)
            : base(guiService, serviceReward, serviceFacebook, serviceLogin, serviceFriend)
        {
            this.serverConfig = serverConfig;
            this.serviceLobby = serviceLobby;
            this.serviceImage = serviceImage;
            this.serviceProfile = serviceProfile;
            this.serviceRequest = serviceRequest;
        }

        /// <summary>
        /// Like the other element getters below, this looks the element up on every access; only
        /// LabelTimerBonus is cached.
        /// </summary>
        private IElementGrid MenuList 
        {
            get { return View.GetElement<IElementGrid> (ElementsViewCommonLobby.ElementMenuList); }
        }

        private IElementButton GetIAP
        {
            get { return View.GetElement<IElementButton> (ElementsViewCommonLobby.ElementButtonGetIAP); }
        }

        private IElementScroll ScrollMenu
        {
            get { return View.GetElement<IElementScroll> (ElementsViewCommonLobby.ElementScrollMenu); }
        }

        private IElementButton HowToPlay
        {
            get { return View.GetElement<IElementButton> (ElementsViewCommonLobby.ElementButtonHowToPlay); }
        }

        private IElementButton PointRummy
        {
            get { return View.GetElement<IElementButton> (ElementsViewCommonLobby.ElementButtonPointsRummy); }
        }

        private IElementButton Pool101Rummy
        {
            get { return View.GetElement<IElementButton> (ElementsViewCommonLobby.ElementButtonPool101Rummy); }
        }

        private IElementButton Pool201Rummy
        {
            get { return View.GetElement<IElementButton> (ElementsViewCommonLobby.ElementButtonPool201Rummy); }
        }

        private IElementButton InviteFriend
        {
            get { return View.GetElement<IElementButton> (ElementsViewCommonLobby.ElementButtonInviteFriend); }
        }

        private IElementLabel LabelInviteFriend
        {
            get { return View.GetElement<IElementLabel> (ElementsViewCommonLobby.ElementLabelInviteFriend); }
        }

        protected override BranoVex.Interface.Element.IElementLabelTimer LabelTimerBonus 
        { 
            get
                { 
                    // Fetched once and stored in the base's labelTimerBonus field; later reads
                    // reuse it.
                    return labelTimerBonus ?? (labelTimerBonus = View.GetElement<IElementLabelTimer>(
                    ElementsViewCommonLobby.ElementLabelTimerBonus)); 
                }
        }

        protected override void SetupInterface()
        {
            base.SetupInterface();
            // The profile texture is found through the EnumProfileImage hook and filled with the
            // player's own profile image.
            View.GetElement<IElementTexture>(EnumProfileImage()).SetGameData(serviceProfile.GetMyProfileImage());

            // The invite bonus is subscribed directly. The flag handlers go through lambdas that
            // keep the default isReposition of true, so each later flag change re-lays out the
            // menu at once.
            serverConfig.FbFriendInvitationPlayReward.OnUpdatedEvent += UpdateInviteFriendBonus;
            serverConfig.PointsRummyEnabled.OnUpdatedEvent += enabled => UpdatePointsRummyEnabled(enabled);
            serverConfig.Pool101RummyEnabled.OnUpdatedEvent += enabled => UpdatePool101RummyEnabled(enabled);
            serverConfig.Pool201RummyEnabled.OnUpdatedEvent += enabled => UpdatePool201RummyEnabled(enabled);
            // Applies the current config values immediately instead of waiting for the first
            // update events.
            UpdateServerConfig();
        }

        private void UpdateServerConfig()
        {
            UpdateInviteFriendBonus(serverConfig.FbFriendInvitationPlayReward.Data);
            // The initial pass passes false to each flag update to avoid three separate relayouts,
            // then repositions once at the end.
            UpdatePointsRummyEnabled(serverConfig.PointsRummyEnabled.Data, false);
            UpdatePool101RummyEnabled(serverConfig.Pool101RummyEnabled.Data, false);
            UpdatePool201RummyEnabled(serverConfig.Pool201RummyEnabled.Data, false);
            RepositionTiles();
        }

        private void UpdateInviteFriendBonus(int bonus)
        {
            // The bonus is scaled by 0.001 before formatting; for example, 5000 is shown as 5.
            LabelInviteFriend.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.FBInviteFriend_Lobby_FBBonus, bonus * 0.001f));
        }

        private void UpdatePointsRummyEnabled(bool enabled, bool isReposition = true)
        {
            // Showing or hiding a tile changes the grid's contents, so callers either reposition
            // here or once afterwards.
            PointRummy.SetActive(enabled);
            if(isReposition)
                RepositionTiles();
        }

        private void UpdatePool101RummyEnabled(bool enabled, bool isReposition = true)
        {
            Pool101Rummy.SetActive(enabled);
            if (isReposition)
                RepositionTiles();
        }

        private void UpdatePool201RummyEnabled(bool enabled, bool isReposition = true)
        {
            Pool201Rummy.SetActive(enabled);
            if (isReposition)
                RepositionTiles();
        }

        private void RepositionTiles()
        {
            // The scroll position is reset before the grid is repositioned, so the shifted tile
            // list is shown from its start.
            ScrollMenu.ResetPosition();
            MenuList.RepositionNow();
        }


        /// <summary>
        /// Return a controller already set up and initialized.
        /// </summary>
        protected override BranoVex.Interface.Common.PopupGameRequest.ControllerCommonLobbyRequest InstantiateLobbyRequest()
        {
            // The request panel is built in the DynamicGameRequest sub-view, using the base's
            // GuiService and ServiceFriend together with this controller's request and image
            // services.
            var lobbyRequest = new ControllerLobbyRequest(GuiService, View.GetSubView(ElementsViewCommonLobby.DynamicGameRequest),
                ServiceFriend, serviceRequest, serviceImage);
            lobbyRequest.Initialize();
            return lobbyRequest;
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            // The new-user flag picks which rank order is given to the tiles.
            if (serviceLobby.IsNewUser)
                ReorderForNewUser();
            else
                ReorderForExistingUser();

            // Called after renaming so the grid update works with the new tile names.
            ScrollMenu.UpdateGrid();

            /*
             * Fix scrolling lockup issue
             * http://answers.unity3d.com/questions/889683/ugui-scroll-rect-gets-grumpy-when-scrolling-up-nga.html
             */
            if (HowToPlay.gameObject.activeSelf)
            {
                // Only tiles that are already active are toggled, so tiles hidden by config stay
                // hidden.
                HowToPlay.gameObject.SetActive(false);
                HowToPlay.gameObject.SetActive(true);
            }

            if (InviteFriend.gameObject.activeSelf)
            {
                InviteFriend.gameObject.SetActive(false);
                InviteFriend.gameObject.SetActive(true);
            }

            if (PointRummy.gameObject.activeSelf)
            {
                PointRummy.gameObject.SetActive(false);
                PointRummy.gameObject.SetActive(true);
            }

            if (Pool101Rummy.gameObject.activeSelf)
            {
                Pool101Rummy.gameObject.SetActive(false);
                Pool101Rummy.gameObject.SetActive(true);
            }

            if (Pool201Rummy.gameObject.activeSelf)
            {
                Pool201Rummy.gameObject.SetActive(false);
                Pool201Rummy.gameObject.SetActive(true);
            }
        }

        private void ReorderForNewUser()
        {
            // New user: How To Play is ranked first, followed by Invite Friend and the three game
            // tiles.
            HowToPlay.gameObject.name = 1.ToRankName();
            InviteFriend.gameObject.name = 2.ToRankName();
            PointRummy.gameObject.name = 3.ToRankName();
            Pool101Rummy.gameObject.name = 4.ToRankName();
            Pool201Rummy.gameObject.name = 5.ToRankName();
        }

        private void ReorderForExistingUser()
        {
            // Existing user: the same tiles keep their relative order, except that How To Play
            // moves to rank 5.
            InviteFriend.gameObject.name = 1.ToRankName();
            PointRummy.gameObject.name = 2.ToRankName();
            Pool101Rummy.gameObject.name = 3.ToRankName();
            Pool201Rummy.gameObject.name = 4.ToRankName();
            HowToPlay.gameObject.name = 5.ToRankName();
        }

        protected override void OnRegisterClickHandler()
        {
            // Only the lobby-specific tiles and the IAP button are registered here; the overridden
            // OnClick handlers below serve the base's own buttons.
            HowToPlay.Register(OnClickHowToPlay);
            Pool101Rummy.Register(OnClickPool101Rummy);
            Pool201Rummy.Register(OnClickPool201Rummy);
            PointRummy.Register(OnClickPointsRummy);
            GetIAP.Register(OnClickGetIAP);
            InviteFriend.Register(OnClickInviteFriend);
        }

        protected void OnClickGetIAP(GuiElement el) { GuiService.OpenPopup<ControllerPopupIAP>(); }

        /// <summary>
        /// These hooks tell the base which elements of this view serve as its bonus, profile,
        /// setting, leaderboard and friends controls.
        /// </summary>
        protected override System.Enum EnumBonus() { return ElementsViewCommonLobby.ElementButtonBonus; }
        protected override System.Enum EnumProfileButton () { return ElementsViewCommonLobby.ElementButtonProfile; }
        protected override System.Enum EnumProfileImage () { return ElementsViewCommonLobby.ElementTextureProfile; }
        protected override System.Enum EnumSetting () { return ElementsViewCommonLobby.ElementButtonSetting; }
        protected override System.Enum EnumLeaderboard () { return ElementsViewCommonLobby.ElementButtonLeaderboard; }
        protected System.Enum EnumHowToPlay () { return ElementsViewCommonLobby.ElementButtonHowToPlay; }
        protected System.Enum EnumInviteFriend () { return ElementsViewCommonLobby.ElementButtonInviteFriend; }
        protected override System.Enum EnumFriends () { return ElementsViewCommonLobby.ElementButtonFriend; }
        
        protected void OnClickHowToPlay(GuiElement el) { GuiService.OpenPopup<BranoVex.Interface.Common.PopupHowToPlay.ControllerCommonPopupHowToPlay>(null, false, true); }
        protected override void OnClickFriends (GuiElement el) { GuiService.OpenPopup<ControllerPopupInviteFriend>(); }
        /// <summary>
        /// The profile button asks serviceProfile for the player's own profile instead of opening a
        /// popup directly.
        /// </summary>
        protected override void OnClickProfile (GuiElement el) { serviceProfile.RequestMyProfile (); }
        protected override void OnClickLeaderboard (GuiElement el) { GuiService.OpenPopup<ControllerPopupLeaderboard>();}
        protected override void OnClickSetting (GuiElement el) { GuiService.OpenPopup<BranoVex.Interface.Common.PopupSetting.ControllerCommonPopupSetting>();}
        private void OnClickPool101Rummy(GuiElement el)
        { 
            // The banner ad is turned off before the join request, the same step LeaveTable takes
            // when leaving a table.
            DisableBannerAd();
            serviceLobby.RequestJoinGame(GameTable.Model.GameType.POOL_101);
        }
        private void OnClickPool201Rummy(GuiElement el)
        { 
            DisableBannerAd();
            serviceLobby.RequestJoinGame (GameTable.Model.GameType.POOL_201);
        }
        private void OnClickPointsRummy(GuiElement el) 
        { 
            DisableBannerAd();
            serviceLobby.RequestJoinGame(GameTable.Model.GameType.POINT);
        }

        private void DisableBannerAd()
        {
            // The handler instance can be absent, in which case there is no ad to disable.
            if(BannerAdHandler.Instance != null)
            {
                BannerAdHandler.Instance.DisableAd();
            }
        }

        /// <summary>
        /// This and the next two listeners all call the base HandleRequests, so a received request,
        /// a responded request and a load of pending requests are treated alike.
        /// </summary>
        [EventListener]
        private void HandleNewGameRequest(EventReceivedGameRequest evt)
        {
            HandleRequests();
        }

        [EventListener]
        private void HandleRespondedGameRequest(EventRespondedGameRequest evt)
        {
            HandleRequests();
        }

        [EventListener]
        private void HandlePendingGameRequest(EventLoadedGameRequests evt)
        {
            HandleRequests();
        }

        public override System.Enum GetViewName()
        {
            // Tells the base to use the ViewCommonLobby scene for this controller.
            return SceneNames.ViewCommonLobby;
        }
    }
}
