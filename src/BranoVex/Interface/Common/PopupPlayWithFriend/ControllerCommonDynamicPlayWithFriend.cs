/*
 * Each pooled list row displays one friend: a name label, an online toggle kept in sync with the
 * friend's Online value, an asynchronously loaded profile picture, and a selection checkbox.
 * Subclasses supply the enum keys that locate each element in the view, along with the info and
 * remove click handlers. Initialize can run again on the same row for a new friend. It moves the
 * online subscription to that friend and ignores a picture that arrives for an earlier one. The
 * list filter reads the name getters.
 */
using System;
using BranoVex.Interface.Element;
using BranoVex.Util.Precondition;
using BranoVex.Image;
using BranoVex.Friend;

namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public abstract class ControllerCommonDynamicPlayWithFriend : GuiPooledDynamicController
    {
        private readonly IServiceImage serviceImage;

        /// <summary>
        /// Each key is passed to View.GetElement. The element properties below look the element up
        /// again on every access rather than caching it.
        /// </summary>
        protected abstract Enum EnumOnline();
        protected abstract Enum EnumName();
        protected abstract Enum EnumRemove();
        protected abstract Enum EnumInfo();
        protected abstract Enum EnumCheckbox();
        protected abstract Enum EnumImage();
        protected abstract void OnClickInfo(GuiElement el);
        protected abstract void OnClickRemove(GuiElement el);

        public ControllerCommonDynamicPlayWithFriend(IGuiService guiService,
                                                     GuiView view,
                                                     IServiceImage serviceImage) : base(guiService, view)
        {
            this.serviceImage = serviceImage;

        }

        /// <summary>
        /// Null until the first Initialize. GetFriendName, GetFriendId and GetFriendNameLowerCase
        /// fail their precondition check before that.
        /// </summary>
        protected FriendData FriendData;

        /// <summary>
        /// No backing field: selection state lives only in the checkbox element.
        /// </summary>
        public bool IsSelected
        {
            get { return CheckboxSelect.IsSelected; }
            set { CheckboxSelect.IsSelected = value; }
        }

        protected IElementButton ButtonInfo
        {
            get { return View.GetElement<IElementButton>(EnumInfo()); }
        }
        protected IElementTexture TextureImage
        {
            get { return View.GetElement<IElementTexture>(EnumImage()); }
        }
        protected IElementLabel LabelPlayerName
        {
            get { return View.GetElement<IElementLabel>(EnumName()); }
        }
        protected IElementToggle ToggleOnline
        {
            get { return View.GetElement<IElementToggle>(EnumOnline()); }
        }
        protected IElementButton ButtonRemove
        {
            get { return View.GetElement<IElementButton>(EnumRemove()); }
        }
        protected IElementCheckbox CheckboxSelect
        {
            get { return View.GetElement<IElementCheckbox>(EnumCheckbox()); }
        }

        /// <summary>
        /// Call once per spawn. Each call removes the handler added to the previous friend's Online
        /// before adding one to the new friend's Online.
        /// </summary>
        public void Initialize(FriendData friendData)
        {
            // Without this unsubscribe, a reused row would keep receiving the earlier friend's
            // online updates and flip its toggle for the wrong player.
            if (FriendData != null)
            {
                FriendData.Online.OnUpdatedEvent -= ToggleOnline.SetToggle;
            }
            FriendData = friendData;
            LabelPlayerName.SetText(FriendData.Name);
            ToggleOnline.SetToggle(FriendData.Online.Data);
            FriendData.Online.OnUpdatedEvent += ToggleOnline.SetToggle;

            serviceImage.GetGamePlayerProfileImage(texture =>
                                                   {
                                                       // The image callback can arrive after the row has
                                                       // been reinitialized. For example, a row set up for
                                                       // friend A is reused for B before A's picture loads:
                                                       // FriendData is now B, so A's texture is dropped.
                                                       if (FriendData != friendData)
                                                       {
                                                           return;
                                                       }
                                                       TextureImage.SetTexture(texture);
                                                   }, FriendData.FacebookId);

            // Clears any checkbox state left over from the row's previous use.
            IsSelected = false;
        }
        protected override void RegisterClickHandler()
        {
            ButtonInfo.Register(OnClickInfo);
            ButtonRemove.Register(OnClickRemove);
            CheckboxSelect.Register(OnClickSelect);
        }

        public string GetFriendName()
        {
            Preconditions.CheckNotNullCondition(FriendData, "FriendData has not been set");
            return FriendData.Name;
        }
        public long GetFriendId()
        {
            Preconditions.CheckNotNullCondition(FriendData, "FriendData has not been set");
            return FriendData.Id;
        }
        private void OnClickSelect(GuiElement el)
        {
            IsSelected = !IsSelected;
        }

        /// <summary>
        /// Lowered so the name filter can compare without regard to case.
        /// </summary>
        public string GetFriendNameLowerCase()
        {
            return GetFriendName().ToLower();
        }
    }
}
