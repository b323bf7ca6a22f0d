/*
 * Drives the seat view of the local player. It points the shared player controller at the
 * `ElementsPlayerUser` elements. On `Initialize` it loads the player's own profile image rather
 * than a per-seat image. On every seat update it hides the status sprite, and a profile tap
 * requests the player's own profile instead of the seat occupant's.
 */
using System;
using BranoVex.Interface;
using BranoVex.Vibrate;
using Rummy.GameTable.Model;
using Rummy.Interface.Views;
using Rummy.PopupProfile;
using UnityEngine;

namespace Rummy.GameTable.Interface.Player
{
    public class ControllerMyPlayer : ControllerPlayer
    {
        private readonly IServiceVibrate serviceVibrate;

        public ControllerMyPlayer(IGuiService guiService, GuiView view, UnityTaskManager taskManager, RummyServiceProfile serviceProfile) : base(guiService, view, taskManager, serviceProfile)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // `base.Initialize` runs first, so the profile button is registered and the timer ring
            // emptied before the avatar is set.
            View.GetElement<BranoVex.Interface.Element.IElementTexture>(EnumProfileImage()).SetGameData(ServiceProfile.GetMyProfileImage());
        }


        protected override void OnGamerSeatUpdated(TableSeatData updatedGamerSeat)
        {
            // Whatever state handling the base class did for this seat, the status sprite stays
            // hidden for the local player.
            Status.SetActive(false);
        }

        protected override void OnClickProfile(GuiElement el)
        {
            ServiceProfile.RequestMyProfile();
        }

        protected override Enum EnumPoints()
        {
            return ElementsPlayerUser.ElementPlayerPoints;
        }

        protected override Enum EnumProfileImage()
        {
            return ElementsPlayerUser.ElementTextureAvatar;
        }

        protected override Enum EnumProfileButton()
        {
            return ElementsPlayerUser.ElementButtonPlayer;
        }

        protected override Enum EnumDisplayName()
        {
            return ElementsPlayerUser.ElementLabelName;
        }

        protected override Enum EnumLabelPoints()
        {
            return ElementsPlayerUser.ElementLabelPoints;
        }

        protected override Enum EnumTimer()
        {
            return ElementsPlayerUser.ElementTimerFilledRing;
        }

        protected override Enum EnumStatus()
        {
            return ElementsPlayerUser.ElementSpriteStatus;
        }

        protected override Enum EnumChat()
        {
            return ElementsPlayerUser.ElementChat;
        }

        protected override Enum EnumChatMessage()
        {
            return ElementsPlayerUser.ElementLabelChat;
        }
    }
}
