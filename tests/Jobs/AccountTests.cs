using System.Text.RegularExpressions;
using Xunit;

namespace Rummy.Tests.Jobs
{
    /// <summary>
    /// The account and connection jobs played through the real start: Facebook sign-in, log out,
    /// the client version gate, losing the server, the server closing the session, the shutdown notice.
    /// </summary>
    public class AccountTests
    {
        private static Play InLobby(params string[] serverArgs)
        {
            Prime31.FacebookCombo.logout(); // a new program starts without a Facebook session
            var play = new Play(serverArgs);
            play.LoginAsGuest();
            play.WaitFor("ViewCommonPopupDailyReward");
            play.Do("click ElementButtonCancel");
            return play;
        }

        private static int Count(Play play, string logLine)
        {
            return Regex.Matches(play.ServerLog, Regex.Escape(logLine)).Count;
        }

        // ---- Facebook sign-in and log out

        [Fact]
        public void GuestConnectingFacebookFromSettingsGetsTheBonusAndStaysThatPlayer()
        {
            using (var play = InLobby())
            {
                long guest = play.Player("Id").GetInt64();
                play.Do("click ElementButtonSetting");
                play.Do("click ElementButtonFacebookLogin");
                play.WaitFor("You received 5000 chips for connecting with Facebook!");
                Assert.Equal(guest, play.Player("Id").GetInt64());
                Assert.Equal(global::Facebook.TestUserId, play.Player("FacebookId").ToString());
                play.Do("click ButtonConfirm");
                play.WaitFor("MappedLabelPlayerChip: \"" + play.Player("Chips").GetInt64() + "\"");
                Prime31.FacebookCombo.logout();
            }
        }

        [Fact]
        public void FailedFacebookLoginShowsTheLoginScreenAgain()
        {
            using (var play = InLobby())
            {
                Prime31.FacebookCombo.logout();
                global::Facebook.LoginSucceeds = false;
                try
                {
                    play.Do("click ElementButtonSetting");
                    play.Do("click ElementButtonFacebookLogin");
                    play.WaitFor("ButtonGuestLogin");
                    Assert.Equal(0, Count(play, "CM_FACEBOOK_AUTH"));
                }
                finally
                {
                    global::Facebook.LoginSucceeds = true;
                }
            }
        }

        [Fact]
        public void FacebookPlayerLoggingOutIsDisconnectedToTheLoginScreen()
        {
            using (var play = InLobby())
            {
                play.Do("click ElementButtonSetting");
                play.Do("click ElementButtonFacebookLogin");
                play.WaitFor("ButtonConfirm");
                play.Do("click ButtonConfirm");
                play.Do("click ElementButtonSetting");
                int disconnects = Count(play, "disconnected");
                play.Do("click ElementButtonLogout");
                Assert.DoesNotContain("ViewCommonLobby", play.WaitFor("ButtonGuestLogin"));
                play.Game.Wait(1);
                Assert.Equal(disconnects + 1, Count(play, "disconnected"));
            }
        }

        // ---- client version gate (SM_INIT on connecting)

        [Fact]
        public void BelowTheMinimumVersionTheUpdatePopupEndsTheProgramAndNothingReconnects()
        {
            using (var play = new Play("--min-version", "2"))
            {
                string popup = play.WaitFor("Update available");
                Assert.DoesNotContain("ButtonDeny", popup);
                int connections = Count(play, "connected from");
                play.Game.Wait(3);
                Assert.Equal(connections, Count(play, "connected from"));
                play.Do("click ButtonConfirm");
                Assert.True(play.Game.Finished);
            }
        }

        [Fact]
        public void BelowTheLatestVersionTheReminderComesOnTheConnectAfterALoginAndMayBeDeclined()
        {
            using (var play = InLobby("--latest-version", "2"))
            {
                Assert.DoesNotContain("Update available", play.Do("show"));
                play.Server("drop");
                play.WaitFor("ButtonDeny");
                play.Do("click ButtonDeny");
                play.Game.Wait(1);
                Assert.False(play.Game.Finished);
                Assert.Equal(2, Count(play, "CM_DEVICE_AUTH"));
            }
        }

        // ---- losing the server

        [Fact]
        public void WhenTheServerStopsTheLobbyShowsReconnectingAndLogsInAgainWhenItIsBack()
        {
            using (var play = InLobby())
            {
                string name = play.Player("Name").GetString();
                play.Restart(() => play.WaitFor("Reconnecting to the server..."));
                play.WaitFor("MappedLabelName: \"" + name + "\"");
                play.Game.Wait(3);
                Assert.DoesNotContain("Connection lost", play.Do("show"));
                Assert.Equal(2, Count(play, "CM_DEVICE_AUTH"));
            }
        }

        // ---- the server closing the session (SM_CONNECTION_CLOSED)

        [Theory]
        [InlineData("KICK", "You were disconnected by the server.")]
        [InlineData("BAN", "Your account has been banned.")]
        [InlineData("INCOMPATIBLE", "Could not connect to the server. Please try again later.")]
        public void KickBanOrErrorShowsItsPopupAndBlocksReconnecting(string reason, string message)
        {
            using (var play = InLobby())
            {
                int connections = Count(play, "connected from");
                play.Server("close " + reason);
                play.WaitFor(message);
                play.Game.Wait(4);
                Assert.Equal(connections, Count(play, "connected from"));
                Assert.False(play.Game.Finished);
            }
        }

        [Fact]
        public void LoggedInElsewhereShowsItsPopupAndOkEndsTheProgram()
        {
            using (var play = InLobby())
            {
                play.Server("close SOMEBODY_LOGGED_IN_ON_ACC");
                play.WaitFor("Your account was logged in on another device.");
                play.Do("click ButtonConfirm");
                Assert.True(play.Game.Finished);
            }
        }

        [Fact]
        public void ServerRestartShowsTheUpdatePopupUntilTheServerIsBackAndLogsInAgain()
        {
            using (var play = InLobby())
            {
                play.Server("restart 4");
                play.WaitFor("The server is being updated. Please wait...");
                play.Game.Wait(6);
                Assert.DoesNotContain("Server update", play.Do("show"));
                Assert.Equal(2, Count(play, "CM_DEVICE_AUTH"));
            }
        }

        // ---- shutdown notice

        [Fact]
        public void ShutdownStateShowsTheMaintenancePopupWhenTheLobbyOpens()
        {
            using (var play = new Play())
            {
                play.WaitFor("ButtonGuestLogin");
                play.Server("shutdown");
                play.Game.Wait(1);
                play.Do("click ButtonGuestLogin");
                // The sale's popup comes first; it is closed.
                play.WaitFor("ViewPopupSale");
                play.Do("click CancelButton");
                // The day's reward popup may come first; the notice waits behind it.
                if (play.WaitFor("(PopupInterface)").Contains("ViewCommonPopupDailyReward"))
                {
                    play.Do("click ElementButtonCancel");
                }
                play.WaitFor("The server will restart soon for maintenance.");
            }
        }
    }
}
