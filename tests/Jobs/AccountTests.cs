/*
 * Plays account and connection scenarios against a real server process and the in-process game.
 * Each test starts a Play, drives the screen with typed commands such as click and show, and waits
 * for text to appear. It checks the server's log counts, the server's stored record for this
 * device's player, and whether the game has finished. The Facebook session and the LoginSucceeds
 * flag are set through static calls, so they outlive a single Play. Because of that, tests log out
 * before and after and restore the flag in a finally block.
 */
using Xunit;

namespace Rummy.Tests.Jobs
{
    /// <summary>
    /// The account and connection jobs played through the real start: Facebook sign-in, log out,
    /// the client version gate, losing the server, the server closing the session.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// The server arguments go to the server process. Lobby logs in as guest and closes the
        /// daily reward popup before the lobby is returned.
        /// </summary>
        private static Play InLobby(params string[] serverArgs)
        {
            Prime31.FacebookCombo.logout(); // a new program starts without a Facebook session
            var play = new Play(serverArgs);
            play.Lobby();
            return play;
        }

        // ---- Facebook sign-in and log out

        [Fact]
        public void FacebookButtonOnTheLoginScreenSignsInAndOpensTheLobby()
        {
            // Logging out first starts the test without a session, as InLobby does.
            Prime31.FacebookCombo.logout();
            using (var play = new Play())
            {
                play.WaitFor("ButtonFacebookLogin");
                play.Do("click ButtonFacebookLogin");
                play.WaitFor("MappedLabelName: \"");
                // Exactly one Facebook auth packet must reach the server for a single click.
                Assert.Equal(1, play.Count("CM_FACEBOOK_AUTH"));
                Assert.Equal(global::Facebook.TestUserId, play.Player("FacebookId").ToString());
                // Logs out so the session does not carry into the next test.
                Prime31.FacebookCombo.logout();
            }
        }

        [Fact]
        public void GuestConnectingFacebookFromSettingsGetsTheBonusAndStaysThatPlayer()
        {
            using (var play = InLobby())
            {
                // Reads the guest's id first, so the later check shows that connecting Facebook
                // links this player rather than making a new one.
                long guest = play.Player("Id").GetInt64();
                play.Do("click ElementButtonSetting");
                play.Do("click ElementButtonFacebookLogin");
                play.WaitFor("You received 5000 chips for connecting with Facebook!");
                Assert.Equal(guest, play.Player("Id").GetInt64());
                Assert.Equal(global::Facebook.TestUserId, play.Player("FacebookId").ToString());
                play.Do("click ButtonConfirm");
                // The chip label must match the chip count in the server's record, read after the
                // bonus.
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
                // The finally block restores this flag, because tests run one after another in the
                // same process.
                global::Facebook.LoginSucceeds = false;
                try
                {
                    play.Do("click ElementButtonSetting");
                    play.Do("click ElementButtonFacebookLogin");
                    play.WaitFor("ButtonGuestLogin");
                    // A count of zero means the failed sign-in sent no auth packet to the server.
                    Assert.Equal(0, play.Count("CM_FACEBOOK_AUTH"));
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
                // Counted before logging out, so the check below asks for exactly one new
                // disconnection.
                int disconnects = play.Count("disconnected");
                play.Do("click ElementButtonLogout");
                Assert.DoesNotContain("ViewCommonLobby", play.WaitFor("ButtonGuestLogin"));
                // Gives the server a second to log the disconnection.
                play.Game.Wait(1);
                Assert.Equal(disconnects + 1, play.Count("disconnected"));
            }
        }

        // ---- client version gate (SM_INIT on connecting)

        [Fact]
        public void BelowTheMinimumVersionTheUpdatePopupEndsTheProgramAndNothingReconnects()
        {
            // The server is started with a minimum version of 2, which the test's name places
            // above this client's version.
            using (var play = new Play("--min-version", "2"))
            {
                string popup = play.WaitFor("Update available");
                // The popup has no deny button, so the update cannot be declined.
                Assert.DoesNotContain("ButtonDeny", popup);
                int connections = play.Count("connected from");
                play.Game.Wait(3);
                // No new connection during three seconds shows that nothing reconnects while the
                // popup is up.
                Assert.Equal(connections, play.Count("connected from"));
                play.Do("click ButtonConfirm");
                Assert.True(play.Game.Finished);
            }
        }

        [Fact]
        public void BelowTheLatestVersionTheReminderComesOnTheConnectAfterALoginAndMayBeDeclined()
        {
            using (var play = InLobby("--latest-version", "2"))
            {
                // A latest version above the client's shows no popup on the first connect.
                Assert.DoesNotContain("Update available", play.Do("show"));
                // The server drops the connection, and the reminder appears on the connect that
                // follows a login.
                play.Server("drop");
                Assert.Contains("A new version is available. Do you want to update now?", play.WaitFor("ButtonDeny"));
                play.Do("click ButtonDeny");
                play.Game.Wait(1);
                Assert.False(play.Game.Finished);
                // Two device logins, the first one and the one after the reconnect; declining
                // keeps the game running.
                Assert.Equal(2, play.Count("CM_DEVICE_AUTH"));
            }
        }

        // ---- losing the server

        [Fact]
        public void WhenTheServerStopsTheLobbyShowsReconnectingAndLogsInAgainWhenItIsBack()
        {
            using (var play = InLobby())
            {
                string name = play.Player("Name").GetString();
                // The reconnecting text is waited for while the server process is down, then the
                // server starts again on the same player records.
                play.Restart(() => play.WaitFor("Reconnecting to the server..."));
                play.WaitFor("MappedLabelName: \"" + name + "\"");
                play.Game.Wait(3);
                Assert.DoesNotContain("Connection lost", play.Do("show"));
                // The lobby logs in again by device, so the server counts two device logins.
                Assert.Equal(2, play.Count("CM_DEVICE_AUTH"));
            }
        }

        // ---- the server closing the session (SM_CONNECTION_CLOSED)

        [Fact]
        public void KickShowsItsPopupAndBlocksReconnecting()
        {
            using (var play = InLobby())
            {
                // Counted before the kick; the same count four seconds later shows that no
                // reconnect was tried.
                int connections = play.Count("connected from");
                play.Server("close KICK");
                play.WaitFor("You were disconnected by the server.");
                play.Game.Wait(4);
                Assert.Equal(connections, play.Count("connected from"));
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
                // Unlike the kick, confirming this popup finishes the game.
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
                // After the wait the update popup is gone and a second device login is logged.
                Assert.Equal(2, play.Count("CM_DEVICE_AUTH"));
            }
        }
    }
}
