/*
 * Controls one row of the play-with-friend list. The info button closes the popup and asks the
 * profile service for this friend's profile, passing the row's current texture. The remove button
 * closes the popup and shows a yes/no confirmation. One callback removes the friend, and the last
 * one reopens the friend list.
 */
using System;
using BranoVex.Image;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupPlayWithFriend;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Common.Util;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Util.Precondition;
using Rummy.Interface.Views;
using Rummy.PopupProfile;

namespace Rummy.PopupPlayWithFriend.Interface
{
    public class ControllerDynamicPlayWithFriend : ControllerCommonDynamicPlayWithFriend
    {
        private readonly RummyServiceProfile serviceProfile;

        public ControllerDynamicPlayWithFriend(IGuiService guiService, GuiView view, IServiceImage serviceImage, RummyServiceProfile serviceProfile)
            : base(guiService, view, serviceImage)
        {
            this.serviceProfile = serviceProfile;
        }

        protected override void OnClickInfo(GuiElement el)
        {
            // Both click handlers need the row bound to a friend; this check fails if FriendData
            // is null.
            Preconditions.CheckNotNullCondition(FriendData, "FriendData has not been set");

            GuiService.ClosePopup<ControllerPopupPlayWithFriend>();
            // Sends the friend id together with the texture already shown in this row.
            serviceProfile.RequestFriendProfile(FriendData.Id, TextureImage.Texture);
        }

        protected override void OnClickRemove(GuiElement el)
        {
            Preconditions.CheckNotNullCondition(FriendData, "FriendData has not been set");

            GuiService.ClosePopup<ControllerCommonPopupPlayWithFriend>();
            GuiService.ShowConfirmationPopup(new PopupCommonConfirmationData
                {
                    ConfirmButton = BranoVex.Data.GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonYes),
                    DeclineButton = BranoVex.Data.GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonNo),
                    Message = BranoVex.Data.GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceProfile_RemoveFriend_Message, FriendData.Name),
                    Title = BranoVex.Data.GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceProfile_RemoveFriend_MessageTitle)
                },
                () => serviceProfile.RemoveFriend(FriendData.Id),
                false,
                null,
                () => GuiService.OpenPopup<ControllerCommonPopupPlayWithFriend>(null, false, false));
        }

        /// <summary>
        /// These element ids let the base find the row's image, buttons, checkbox, online toggle
        /// and name.
        /// </summary>
        protected override Enum EnumImage() { return ElementsDynamicPlayWithFriend.ElementTextureImage; }
        protected override Enum EnumInfo() { return ElementsDynamicPlayWithFriend.ElementButtonInfo; }
        protected override Enum EnumRemove() { return ElementsDynamicPlayWithFriend.ElementButtonRemove; }
        protected override Enum EnumCheckbox() { return ElementsDynamicPlayWithFriend.ElementCheckboxSelect; }
        protected override Enum EnumOnline() { return ElementsDynamicPlayWithFriend.ElementToggleOnline; }
        protected override Enum EnumName() { return ElementsDynamicPlayWithFriend.ElementLabelPlayerName; }

    }
}
