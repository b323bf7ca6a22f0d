/*
 * Drives the player profile popup. It resolves the common profile view's elements for its base
 * class, fills in the name and image when the popup opens, and fills in the statistics when a
 * profile response arrives. RummyServiceProfile opens it with one Setup call and one Open call,
 * and both leave the spinner showing in place of the statistics. The later EventProfileResponse,
 * caught by the listener, fills in the stats and hides the spinner. The friend buttons forward to
 * the profile service, and the popup disables itself whenever the lobby or the game table is
 * disabled.
 */
namespace Rummy.PopupProfile.Interface
{
    using System;
    using CmnTools.Suice;
    using Rummy.GameTable.Interface;
    using Rummy.Interface;
    using BranoVex.Data;
    using BranoVex.Interface;
    using BranoVex.Interface.Common.PopupProfile;
    using BranoVex.Interface.Element;
    using BranoVex.Interface.Views;
    using Rummy.PopupProfile.Event;
    using BranoVex.Util.Extension;
    using Rummy.Lobby.Interface;
    using Rummy.PopupProfile;
    using Rummy.StaticData;
    using BranoVex.EventDispatcher;

    [Singleton]
    public class ControllerPopupProfile : ControllerCommonPopupProfile
    {
        readonly ControllerLobby controllerLobby;
        readonly StaticData staticData;
        readonly RummyServiceProfile serviceProfile;
        readonly ControllerGameTable controllerGameTable;

        [Inject]
        public ControllerPopupProfile(IGuiService guiService, StaticData staticData, RummyServiceProfile serviceProfile,
                                      ControllerGameTable controllerGameTable, ControllerLobby controllerLobby)
                                      : base(guiService)
        {
            this.staticData = staticData;
            this.serviceProfile = serviceProfile;
            this.controllerLobby = controllerLobby;
            this.controllerGameTable = controllerGameTable;
        }

        /// <summary>
        /// Each of these overrides hands the base class a view element by its id; the lookup runs
        /// again on every read and nothing is cached.
        /// </summary>
        protected override IGuiElement GroupCurrency
        {
            get { return View.GetElement(ElementsViewCommonPopupProfile.ElementGroupCurrency); }
        }

        protected override IElementLabel LabelChip
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelChip); }
        }

        protected override IElementLabel LabelLevel
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelLevel); }
        }

        protected override IElementLabel LabelStatus
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelStatus); }
        }

        protected override IElementLabel LabelHandsWon
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelHandsWon); }
        }

        protected override IElementSlider ProgressBar
        {
            get { return View.GetElement<IElementSlider>(ElementsViewCommonPopupProfile.ElementSliderProgress); }
        }

        protected override IElementLabel LabelPlayerName
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelPlayerName); }
        }

        protected override IElementButton ButtonAddFriend
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupProfile.ElementButtonAddFriend); }
        }

        protected override IElementLabel LabelPlayerSince
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelPlayerSince); }
        }

        protected override IElementLabel LabelBiggestPotWin
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelBiggestWin); }
        }

        protected override IElementTexture PlayerImage
        {
            get { return View.GetElement<IElementTexture>(ElementsViewCommonPopupProfile.ElementTexturePlayerImage); }
        }

        protected override IElementLabel LabelHighestChipLevel
        {
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupProfile.ElementLabelChipLevel); }
        }

        protected override IElementButton ButtonRemoveFriend
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupProfile.ElementButtonRemoveFriend); }
        }

        protected override IElementSwitchButton SwitchButtonFriend
        {
            get { return View.GetElement<IElementSwitchButton>(ElementsViewCommonPopupProfile.ElementSwitchButtonFriend); }
        }

        /// <summary>
        /// Registers one handler with both the lobby and the game table controllers, so disabling
        /// either of them also disables this popup.
        /// </summary>
        protected override void SetupInterface()
        {
            controllerLobby.RegisterDisabledEvent(DisabledIfTargetDisabled);
            controllerGameTable.RegisterDisabledEvent(DisabledIfTargetDisabled);
        }

        /// <summary>
        /// The Enabled guard makes a disable from the lobby or the table do nothing when this popup
        /// is already closed.
        /// </summary>
        void DisabledIfTargetDisabled()
        {
            if (Enabled)
            {
                Disable();
            }
        }

        /// <summary>
        /// Used for the own player and for table players: name and image are bound through data
        /// containers with SetGameData, and the spinner replaces the stats until OnReceivedProfile
        /// runs.
        /// </summary>
        public void OpenProfilePopup(DataContainer<string> playerName, DataContainer<UnityEngine.Texture> playerImage)
        {
            SetStatsSpinner(true);
            LabelPlayerName.SetGameData(playerName);
            PlayerImage.SetGameData(playerImage);
        }

        /// <summary>
        /// Friend variant taking a plain name and texture, set directly with SetText and SetTexture
        /// rather than bound to a container.
        /// </summary>
        public void OpenFriendProfilePopup(string playerName, UnityEngine.Texture playerImage)
        {
            SetStatsSpinner(true);
            LabelPlayerName.SetText(playerName);
            PlayerImage.SetTexture(playerImage);
        }

        /// <summary>
        /// The chip balance is shown only here; the friend switch is hidden now, and
        /// OnReceivedProfile sets it again from isMyPlayer.
        /// </summary>
        public void SetupMyPlayer(DataContainer<long> chips)
        {
            GroupCurrency.SetActive(true);
            SwitchButtonFriend.SetActive(false);
            LabelChip.SetText(chips.Data.ToString().ToNumericFormat());
        }

        /// <summary>
        /// Hides the chip balance and the friend switch for a table player; OnReceivedProfile shows
        /// the switch again once the player proves not to be the local one.
        /// </summary>
        public void SetupGamePlayer()
        {
            GroupCurrency.SetActive(false);
            SwitchButtonFriend.SetActive(false);
        }

        /// <summary>
        /// Same element states as SetupGamePlayer; OnReceivedProfile decides the friend switch
        /// later.
        /// </summary>
        public void SetupFriendPlayer()
        {
            GroupCurrency.SetActive(false);
            SwitchButtonFriend.SetActive(false);
        }

        /// <summary>
        /// Runs when an EventProfileResponse is dispatched and forwards its fields unchanged.
        /// </summary>
        [EventListener]
        void OnProfileResponse(EventProfileResponse evt)
        {
            OnReceivedProfile(evt.PlayerData, evt.IsOnline, evt.IsMyPlayer, evt.IsFriend);
        }

        /// <summary>
        /// The switch is shown for anyone but the local player, with the remove button selected for
        /// an existing friend and the add button otherwise. Hands won reads as won over played, so
        /// 12 won of 30 gives "12 / 30". A null or empty registration date shows "N/A". The spinner
        /// is hidden last, which reveals the filled statistics.
        /// </summary>
        public void OnReceivedProfile(Player.Model.PlayerData playerData, bool online, bool isMyPlayer, bool isFriend)
        {
            SwitchButtonFriend.SetActive(!isMyPlayer);
            IElementButton button = isFriend ? ButtonRemoveFriend : ButtonAddFriend;
            SwitchButtonFriend.SelectButton(button);
            LabelHandsWon.SetText(string.Format("{0} / {1}", playerData.StatsData.GamesWon.Data,
                                                             playerData.StatsData.GamesPlayed.Data));
            LabelBiggestPotWin.SetText(string.Format("{0} Chips",
                                                     playerData.StatsData.BiggestPotWon.Data.ToString().ToNumericFormat()));
            LabelPlayerSince.SetText(string.IsNullOrEmpty(playerData.StatsData.RegistrationDate) ? "N/A" :
                                     playerData.StatsData.RegistrationDate);
            LabelHighestChipLevel.SetText(string.Format("{0} Chips",
                                                        playerData.StatsData.HighestChipsLevel.Data.ToString().ToNumericFormat()));
            SetStatsSpinner(false);
        }

        /// <summary>
        /// The statistics group and the spinner are always set to opposite states: true shows the
        /// spinner and hides the stats.
        /// </summary>
        void SetStatsSpinner(bool isActive)
        {
            View.GetElement<GuiElement>(ElementsViewCommonPopupProfile.ElementStatistics).SetActive(!isActive);
            View.GetElement<GuiElement>(ElementsViewCommonPopupProfile.ElementSpriteSpinner).SetActive(isActive);
        }

        /// <summary>
        /// The service sends the request for the profile it received most recently.
        /// </summary>
        protected override void OnClickAddFriend(GuiElement el)
        {
            serviceProfile.SendFriendRequest();
        }

        /// <summary>
        /// Switches to the add button at once, before the service removes the friend for the
        /// profile it received most recently.
        /// </summary>
        protected override void OnClickRemoveFriend(GuiElement el)
        {
            SwitchButtonFriend.SelectButton(ButtonAddFriend);
            serviceProfile.RemoveFriend();
        }

        /// <summary>
        /// Element ids the base class uses for the cancel and background-tint buttons.
        /// </summary>
        protected override Enum EnumCancel()
        {
            return ElementsViewCommonPopupProfile.ElementButtonCancel;
        }

        protected override Enum EnumTint()
        {
            return ElementsViewCommonPopupProfile.ElementButtonTint;
        }

        /// <summary>
        /// Names the view this controller binds to.
        /// </summary>
        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupProfile;
        }
    }
}
