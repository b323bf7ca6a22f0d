/*
 * Provides the shared lobby behaviour that concrete lobbies build on, and leaves the button keys,
 * the click handlers for profile, settings, friends and leaderboard, and the request helper to
 * subclasses. SetupInterface creates the request helper and hooks the bonus timer to the
 * daily-reward service's next-collect time, and OnEnabled refreshes both. Friend request events
 * and the bonus timer update are deferred until the lobby view is enabled. Bonus collection and
 * failed table joins are reported through generic popups, and the back button asks for
 * confirmation before leaving the game.
 */
using BranoVex.Animation.Tween;
using BranoVex.Audio;
using BranoVex.Auth;
using BranoVex.Chat.Event;
using BranoVex.Data;
using BranoVex.DailyReward;
using BranoVex.DailyReward.Event;
using BranoVex.Friend.Event;
using BranoVex.Interface.BackManager;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Common.PopupGameRequest;
using BranoVex.Interface.Common.Util;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.InviteFriend;
using BranoVex.Localization;
using BranoVex.SocialPlatforms.Facebook;
using BranoVex.Util;
using BranoVex.Util.Extension;
using System;
using BranoVex.EventDispatcher;
using BranoVex.Game.Event;

namespace BranoVex.Interface.Common.Lobby {
  public abstract class ControllerCommonLobby : GuiViewController, IBackButtonHandler {
    protected IElementLabelTimer labelTimerBonus;
    /// <summary>
    /// Subclasses supply the timer label for the bonus countdown; the base class reads it through
    /// this property.
    /// </summary>
    protected abstract IElementLabelTimer LabelTimerBonus { get; }

    protected readonly IServiceLogin ServiceLogin;
    protected readonly IServiceFriend ServiceFriend;
    protected readonly IServiceFacebook ServiceFacebook;
    protected readonly IServiceDailyReward ServiceReward;
    protected ControllerCommonLobbyRequest LobbyRequest;

    protected abstract System.Enum EnumBonus();

    protected abstract System.Enum EnumSetting();

    protected abstract System.Enum EnumLeaderboard();

    protected abstract System.Enum EnumFriends();

    protected abstract System.Enum EnumProfileImage();

    protected abstract System.Enum EnumProfileButton();

    /// <summary>
    /// Called from SetupInterface; the helper it returns is stored in LobbyRequest and used by
    /// OnEnabled and HandleRequests.
    /// </summary>
    protected abstract ControllerCommonLobbyRequest InstantiateLobbyRequest();

    protected abstract void OnClickProfile(GuiElement el);

    protected abstract void OnClickSetting(GuiElement el);

    protected abstract void OnClickFriends(GuiElement el);

    protected abstract void OnClickLeaderboard(GuiElement el);

    public ControllerCommonLobby(IGuiService guiService, IServiceDailyReward serviceReward,
        IServiceFacebook serviceFacebook, IServiceLogin serviceLogin, IServiceFriend serviceFriend) : base(guiService) {

      ServiceLogin = serviceLogin;
      ServiceFriend = serviceFriend;
      ServiceReward = serviceReward;
      ServiceFacebook = serviceFacebook;
    }

    /// <summary>
    /// Relies on SetupInterface having already set LobbyRequest, because it is dereferenced here
    /// without a null check.
    /// </summary>
    protected override void OnEnabled() {
      LobbyRequest.OnLobbyEnabled();
      UpdateBonusTime(ServiceReward.NextTreasureCollectTime.Data);
    }

    protected override void SetupInterface () {
      LobbyRequest = InstantiateLobbyRequest();


      // The timer-finish handler is called once right away, so the label shows the "collect bonus"
      // text until UpdateBonusTime starts a countdown.
      LabelTimerBonus.OnTimerFinish += HandleOnTimerFinish;
      HandleOnTimerFinish();
      // Every later change to the next collect time restarts the countdown through
      // UpdateBonusTime.
      ServiceReward.NextTreasureCollectTime.OnUpdatedEvent += UpdateBonusTime;
    }

    /// <summary>
    /// Binds the five common buttons through the subclass's enum keys, then calls
    /// OnRegisterClickHandler so subclasses can bind extra buttons.
    /// </summary>
    protected override void RegisterClickHandler() {
      View.GetElement<IElementButton>(EnumBonus()).Register(OnClickBonus);
      View.GetElement<IElementButton>(EnumSetting()).Register(OnClickSetting);
      View.GetElement<IElementButton>(EnumProfileButton()).Register(OnClickProfile);
      View.GetElement<IElementButton>(EnumFriends()).Register(OnClickFriends);
      View.GetElement<IElementButton>(EnumLeaderboard()).Register(OnClickLeaderboard);
      OnRegisterClickHandler();
    }

    protected virtual void OnRegisterClickHandler() {
    }

    /// <summary>
    /// The timer start is deferred until the lobby view is enabled, then counts down to
    /// nextRewardTime with hours, minutes and seconds separated by ":".
    /// </summary>
    protected void UpdateBonusTime(DateTime nextRewardTime) {
      GuiService.ExecuteWhenViewIsEnabled<ControllerCommonLobby>(() =>{
        LabelTimerBonus.StartTimer(nextRewardTime, EnumTimeSpan.SECONDS | EnumTimeSpan.MINUTES | EnumTimeSpan.HOURS,
               ":", ":", string.Empty);
      });
    }

    private void HandleOnTimerFinish() {
      LabelTimerBonus.SetGameDataText(GameDataKeyHelper.ToLocalizationText(GameDataKey.ViewCommonLobby_CollectBonus_TimerZero));
    }

    /// <summary>
    /// Device-authenticated players are first offered the Facebook connect popup; players who are
    /// not device-authenticated go straight to the invite dialog.
    /// </summary>
    protected void OnClickInviteFriend(GuiElement el) {
      if (ServiceLogin.AuthType == AuthenticationType.Device) {
        GuiService.OpenPopup<PopupFacebookConnect.ControllerCommonPopupFacebookConnect>();
      } else {
        ServiceFacebook.ShowPlayerInviteDialog(null);
      }
    }


    private void OnClickBonus(GuiElement el) {
      ServiceReward.CollectTreasureReward();
    }

    [EventListener]
    protected void HandleNewFriendRequest(EventReceivedFriendRequest evt) {
      HandleRequests();
    }

    [EventListener]
    protected void HandleRespondedFriendRequest(EventRespondedFriendRequest evt) {
      HandleRequests();
    }

    [EventListener]
    protected void HandlePendingFriendRequest(EventLoadedFriendRequests evt) {
      HandleRequests();
    }

    /// <summary>
    /// The three friend-request listeners all funnel here, and the request helper is only called
    /// once the lobby view is enabled.
    /// </summary>
    protected void HandleRequests() {
      GuiService.ExecuteWhenViewIsEnabled<ControllerCommonLobby>(() => {
        LobbyRequest.HandleNewRequest();
      });
    }

    /// <summary>
    /// Shows a closable confirmation that includes the chips reward from the event.
    /// </summary>
    [EventListener]
    protected void HandleReceivedBonus(EventTreasureCollected evt) {
      GuiService.ShowGenericPopup(new PopupCommonMessageData {
        Message = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceDailyReward_BonusConfirmation_Message,
          evt.ChipsReward),
          Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceDailyReward_BonusConfirmation_MessageTitle),
          ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonOk),
          Closable = true,
      }, false);
    }

    [EventListener]
    protected void OnJoinTableFailed(EventJoinGameFailed joinTableFailed) {
      // The already-in-matching text doubles as the default, so any reason not named in the switch
      // still gets a message.
      LocalizationText locMessage = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceGame_CannotJoinTable_AlreadyInMatching);

      switch (joinTableFailed.Reason) {
        case Rummy.Lobby.JoinGameFailReason.ALREADY_IN_MATCHING:
          locMessage = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceGame_CannotJoinTable_AlreadyInMatching);
          break;
        case Rummy.Lobby.JoinGameFailReason.ALREADY_IN_ROOM:
          locMessage = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceGame_CannotJoinTable_AlreadyInRoom);
          break;
        case Rummy.Lobby.JoinGameFailReason.DISABLED_GAME_TYPE:
          locMessage = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceGame_CannotJoinTable_DisabledGameType);
          break;
      }

      GuiService.ShowGenericPopup(new PopupCommonMessageData {
        Message = locMessage,
          Title = GameDataKeyHelper.ToLocalizationText(GameDataKey.ServiceGame_CannotJoinTable_Title),
          ConfirmButton = GameDataKeyHelper.ToLocalizationText(GameDataKey.ButtonOk),
          Closable = true,
      }, false);
    }


    /// <summary>
    /// Back in the lobby does not navigate; it opens the leave-game confirmation popup.
    /// </summary>
    public void OnBackButtonPressed() {
      GuiService.ShowLeaveGameConfirmationPopup();
    }
  }
}
