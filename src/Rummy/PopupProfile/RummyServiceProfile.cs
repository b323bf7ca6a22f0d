/*
 * Opens the profile popup for the local player, a table player or a friend. Each request first
 * asks the server for the profile through the base's RequestProfile, then opens
 * ControllerPopupProfile and sets it up. When the response packet arrives, OnProfileReceived
 * builds PlayerData, keeps it as the current profile, works out the own-player and friend flags,
 * and broadcasts EventProfileResponse, which the popup listens for. The friend actions then target
 * that current profile.
 */
namespace Rummy.PopupProfile
{
    using CmnTools.Suice;
    using Rummy.Interface;
    using BranoVex.EventDispatcher;
    using BranoVex.Image;
    using BranoVex.Interface;
    using BranoVex.InviteFriend;
    using BranoVex.Network;
    using BranoVex.Profile;
    using Rummy.Player;
    using Rummy.Player.Model;
    using Calleza.Packets;
    using BranoVex.Data;
    using Rummy.PopupProfile.Interface;
    using UnityEngine;
    using Rummy.PopupProfile.Event;

    [Singleton]
    public class RummyServiceProfile : ServiceProfile
    {
        readonly MyPlayerData myPlayerData;

        /// <summary>
        /// Player from the latest profile response; SendFriendRequest and the parameterless
        /// RemoveFriend act on this player.
        /// </summary>
        PlayerData currentPlayerData;
        readonly IFactoryPlayerData factoryPlayerData;

        [Inject]
        public RummyServiceProfile(IGuiService guiService, IServiceImage serviceImage, IServiceFriend serviceFriend,
                                   UnityTaskManager taskManager, Connection connection, GlobalEventDispatcher eventDispatcher,
                                   MyPlayerData myPlayerData, IFactoryPlayerData factoryPlayerData)
                : base(guiService, serviceImage, serviceFriend, taskManager, connection, eventDispatcher)
        {
            this.myPlayerData = myPlayerData;
            this.factoryPlayerData = factoryPlayerData;
        }

        /// <summary>
        /// Requests the profile, then opens the popup with the own chip balance and the own name
        /// and image containers; the stats arrive later through OnProfileReceived.
        /// </summary>
        public void RequestMyProfile()
        {
            RequestProfile(myPlayerData.PlayerData.PlayerInfoData.UniqueId);
            GuiService.OpenPopup<ControllerPopupProfile>(controller =>
                                                         {
                                                             controller.SetupMyPlayer(myPlayerData.PlayerData.PlayerInfoData.Chips);
                                                             controller.OpenProfilePopup(
                                                                     myPlayerData.PlayerData.PlayerInfoData.DisplayName,
                                                                     myPlayerData.PlayerData.PlayerInfoData.Image);
                                                         });
        }

        /// <summary>
        /// Same flow for a player at the table, without the chip balance.
        /// </summary>
        public void RequestGameProfile(PlayerData playerData)
        {
            RequestProfile(playerData.PlayerInfoData.UniqueId);
            GuiService.OpenPopup<ControllerPopupProfile>(controller =>
                                                         {
                                                             controller.SetupGamePlayer();
                                                             controller.OpenProfilePopup(playerData.PlayerInfoData.DisplayName,
                                                                                         playerData.PlayerInfoData.Image);
                                                         });
        }

        /// <summary>
        /// Friend variant: the name comes from the friend service's entry for uniqueId and the
        /// image from the caller.
        /// </summary>
        public void RequestFriendProfile(long uniqueId, Texture image)
        {
            RequestProfile(uniqueId);
            GuiService.OpenPopup<ControllerPopupProfile>(controller =>
                                                         {
                                                             controller.SetupFriendPlayer();
                                                             controller.OpenFriendProfilePopup(ServiceFriend.GetFriend(uniqueId).Name, image);
                                                         });
        }

        public DataContainer<Texture> GetMyProfileImage()
        {
            return myPlayerData.PlayerData.PlayerInfoData.Image;
        }

        /// <summary>
        /// The work is handed to GuiService.ExecuteWhenPopupIsEnabled for the profile popup; it
        /// then builds PlayerData from the packet's player info and stats, stores it, and
        /// broadcasts EventProfileResponse.
        /// </summary>
        protected override void OnProfileReceived(SM_PROFILE_RESPONSE packet)
        {
            GuiService.ExecuteWhenPopupIsEnabled<ControllerPopupProfile>(() =>
                                                         {
                                                             currentPlayerData = factoryPlayerData.CreatePlayerData(packet.playerInfo,
                                                                                     packet.stats);
                                                             bool isMyPlayer = myPlayerData.PlayerData.PlayerInfoData.UniqueId ==
                                                                               packet.playerInfo.uniqueId;
                                                              // The local player is never counted as a friend;
                                                              // only other ids are checked against the friend
                                                              // service.
                                                              bool isFriend = isMyPlayer
                                                                                ? false
                                                                                : ServiceFriend.HasFriend(packet.playerInfo.uniqueId);
                                                             EventDispatcher.BroadcastEvent(
                                                                     new EventProfileResponse(currentPlayerData, packet.online, isMyPlayer,
                                                                                              isFriend));
                                                         });
        }

        public void SendFriendRequest()
        {
            ServiceFriend.SendFriendRequest(currentPlayerData.PlayerInfoData.UniqueId);
        }

        public void RemoveFriend()
        {
            ServiceFriend.RemoveFriend(currentPlayerData.PlayerInfoData.UniqueId);
        }

        /// <summary>
        /// Overload that removes by an explicit id, whatever the current profile is.
        /// </summary>
        public void RemoveFriend(long uniqueId)
        {
            ServiceFriend.RemoveFriend(uniqueId);
        }
    }
}
