/*
 * Drives the seat views of the other players at the table. Elements come from
 * `ElementsDynamicPlayerGame`, and each seat switches between a seated and an unseated group. For
 * an occupied seat, it shows the occupant's avatar and a plus icon when the occupant is not yet a
 * friend. The icon is refreshed whenever the friend service reports new data. An empty seat in a
 * `POINT` game shows the invite group, and tapping it opens the play-with-friend popup. Any other
 * tap requests the occupant's game profile.
 */
using System;
using Rummy.GameTable.Model;
using Rummy.Interface.Views;
using Rummy.PopupPlayWithFriend.Interface;
using Rummy.PopupProfile;
using BranoVex.InviteFriend;
using BranoVex.Interface.Element;

namespace Rummy.GameTable.Interface.Player
{
    public class ControllerPlayerGame : ControllerPlayer
    {
        private readonly IServiceFriend serviceFriend;

        public ControllerPlayerGame(BranoVex.Interface.IGuiService guiService, GuiView view, UnityTaskManager taskManager, RummyServiceProfile serviceProfile, IServiceFriend serviceFriend)  : base(guiService, view, taskManager, serviceProfile)
        {
            this.serviceFriend = serviceFriend;
        }

        protected IElementSprite IconPlus
        {
            get
            {
                return View.GetElement<IElementSprite>(ElementsDynamicPlayerGame.ElementIconPlus);
            }
        }

        private BranoVex.Interface.IGuiElement Seated
        {
            get
            {
                return View.GetElement(ElementsDynamicPlayerGame.ElementSeated);
            }
        }

        private BranoVex.Interface.IGuiElement Unseated
        {
            get
            {
                return View.GetElement(ElementsDynamicPlayerGame.ElementUnseated);
            }
        }

        private BranoVex.Interface.IGuiElement InviteFriendGroup
        {
            get
            {
                return View.GetElement<BranoVex.Interface.IGuiElement>(ElementsDynamicPlayerGame.ElementInviteFriend);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Subscribes after base initialization; the handler reads `SeatData`, which is set
            // later by `PopulateSeatData`.
            serviceFriend.OnFriendsDataUpdated += OnFriendsDataUpdated;
        }

        private void OnFriendsDataUpdated()
        {
            // Empty seats have no occupant to check against the friend list, so they are skipped.
            if (SeatData.Data.IsEmpty == false)
            {
                IconPlus.SetActive(false == serviceFriend.HasFriend(SeatData.Data.GameData.PlayerData.PlayerInfoData.UniqueId));
            }
        }

        protected override void OnClickProfile(GuiElement el)
        {
            // Only an empty seat in a `POINT` game opens the popup; every other case reads the
            // occupant's player data.
            if (SeatData.Data.IsEmpty && GameType == GameType.POINT)
            {
                GuiService.OpenPopup<ControllerPopupPlayWithFriend>();
            }
            else
            {
                ServiceProfile.RequestGameProfile(SeatData.Data.GameData.PlayerData);
            }
        }

        protected override void OnGamerSeatUpdated(TableSeatData updatedGamerSeat)
        {
            if (updatedGamerSeat.IsEmpty == false)
            {
                // Avatar and plus icon are set only for an occupied seat; an empty seat keeps its
                // old values but shows the unseated group.
                View.GetElement<BranoVex.Interface.Element.IElementTexture>(EnumProfileImage()).SetGameData(updatedGamerSeat.GameData.PlayerData.PlayerInfoData.Image);
                IconPlus.SetActive(false == serviceFriend.HasFriend(updatedGamerSeat.GameData.PlayerData.PlayerInfoData.UniqueId));
            }
            Seated.SetActive(!updatedGamerSeat.IsEmpty);
            Unseated.SetActive(updatedGamerSeat.IsEmpty);

            // `GameType` is already current here because `PopulateSeatData` assigns it before
            // applying the seat.
            InviteFriendGroup.SetActive(updatedGamerSeat.IsEmpty && GameType == GameType.POINT);
        }

        protected override Enum EnumPoints()
        {
            return ElementsDynamicPlayerGame.ElementPlayerPoints;
        }

        protected override Enum EnumProfileImage()
        {
            return ElementsDynamicPlayerGame.ElementTextureAvatar;
        }

        protected override Enum EnumProfileButton()
        {
            return ElementsDynamicPlayerGame.ElementButtonPlayer;
        }

        protected override Enum EnumDisplayName()
        {
            return ElementsDynamicPlayerGame.ElementLabelName;
        }

        protected override Enum EnumLabelPoints()
        {
            return ElementsDynamicPlayerGame.ElementLabelPoints;
        }

        protected override Enum EnumTimer()
        {
            return ElementsDynamicPlayerGame.ElementTimerFilledRing;
        }

        protected override Enum EnumStatus()
        {
            return ElementsDynamicPlayerGame.ElementSpriteStatus;
        }

        protected override Enum EnumChat()
        {
            return ElementsDynamicPlayerGame.ElementChat;
        }

        protected override Enum EnumChatMessage()
        {
            return ElementsDynamicPlayerGame.ElementLabelChat;
        }
    }
}
