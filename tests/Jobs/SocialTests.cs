/*
 * Plays the social screens end to end through a SocialPlay, which exposes a Play and adds lookups
 * into the server's player data: SeatName, Record, NameOf, MyFriends and Received. Tests compare
 * what the screen shows with those records, so expected names, statistics and friend ids come from
 * the server's data and not from fixed strings. Several tests first answer the two friend requests
 * a new player has, because those popups come before anything else.
 */
using System.Linq;
using Rummy.Tests.Social;
using Xunit;

namespace Rummy.Tests.Jobs
{
    /// <summary>
    /// The social jobs played through the real start: chat, profiles, friends, requests, play with
    /// friends, invites and the leaderboard.
    /// </summary>
    public class SocialTests
    {
        [Fact]
        public void ChatLineTypedAtTheTableShowsInThePopupAndOnMySeat()
        {
            using (var social = new SocialPlay())
            {
                // My name is read from the player record so the chat line can be matched as name:
                // text.
                string me = social.Play.Player("Name").GetString();
                social.JoinPointsTable();
                social.Play.Do("click ButtonChat");
                social.Play.WaitFor("ElementChatInput");
                social.Play.Do("type ElementChatInput hello table");
                // The typed line first shows on my seat's chat label; the popup is then reopened
                // to find it in the history.
                social.Play.WaitFor("ElementLabelChat: \"hello table\"");
                social.Play.Do("click ButtonChat");
                // The expected text is left open after the message, so anything that follows on
                // the line still matches.
                social.Play.WaitFor("ElementTextMessage: \"" + me + ": hello table");
            }
        }

        [Fact]
        public void OpponentsProfileShowsTheServersStatistics()
        {
            using (var social = new SocialPlay())
            {
                social.JoinPointsTable();
                // The seat 0 name is used to fetch that player's server record, whose values the
                // profile must show.
                string name = social.SeatName(0);
                social.Play.Do("click DynamicPlayerGame0/ElementButtonPlayer");
                var record = social.Record(name);
                string screen = social.Play.WaitFor("ElementLabelHandsWon: \"" + record.GetProperty("GamesWon") + " / " + record.GetProperty("GamesPlayed") + "\"");
                Assert.Contains("ElementLabelPlayerName: \"" + name + "\"", screen);
                // The chip level is formatted with group separators, e.g. 150000 becomes 150,000,
                // before it is matched.
                Assert.Contains("ElementLabelChipLevel: \"" + record.GetProperty("HighestChipsLevel").GetInt64().ToString("#,##0") + " Chips\"", screen);
            }
        }

        [Fact]
        public void FriendSwitchOnAnOpponentsProfileAddsOrRemovesThemAsTheServerAnswers()
        {
            using (var social = new SocialPlay())
            {
                social.JoinPointsTable();
                string name = social.SeatName(0);
                long id = social.Record(name).GetProperty("Id").GetInt64();
                // The starting friendship is read first, so the test works either way: it removes
                // a friend or adds a stranger.
                bool wasFriend = social.MyFriends().Contains(id);
                social.Play.Do("click DynamicPlayerGame0/ElementButtonPlayer");
                social.Play.WaitFor("ElementLabelPlayerName: \"" + name + "\"");
                social.Play.Do(wasFriend ? "click ElementButtonRemoveFriend" : "click ElementButtonAddFriend");
                social.Play.WaitFor(wasFriend ? "The friend was removed." : "Your friend request was sent.");
                social.Play.Do("click ButtonConfirm");
                // An online member of the population accepts a request after a moment.
                social.Play.Game.Wait(3.5f);
                // The friend list on the server must now hold the opposite of the start.
                Assert.Equal(!wasFriend, social.MyFriends().Contains(id));
                // The seat 2 button opens the list with the call-to-table button; the name must be
                // there only if they are now a friend.
                social.Play.Do("click DynamicPlayerGame2/ElementButtonPlayer");
                string list = social.Play.WaitFor("ElementButtonCallToTable");
                Assert.Equal(!wasFriend, list.Contains("ElementLabelPlayerName: \"" + name + "\""));
            }
        }

        [Fact]
        public void AcceptingATableInvitationInTheLobbyTakesMeToTheFriendsTable()
        {
            using (var social = new SocialPlay())
            {
                // A new player has two friend requests; they come first.
                social.Play.Do("click ElementButtonRequestAccept");
                // The second request is declined, so none is left pending when the table invite
                // arrives.
                social.Play.Do("click ElementButtonRequestCancel");
                social.Play.Server("tableinvite");
                string lobby = social.Play.WaitFor("ElementLabelTitle: \"Game requests\"");
                // Takes the inviter's name from the first request label on the lobby screen.
                string inviter = System.Text.RegularExpressions.Regex.Match(lobby, "ElementLabelRequestName: \"([^\"]+)\"").Groups[1].Value;
                Assert.Equal(4, social.MyFriends().Length);
                Assert.Empty(social.Play.Player("FriendRequests").EnumerateArray());
                // Accepting the game request must seat me at a table where the inviter's name
                // shows.
                social.Play.Do("click ElementButtonRequestAccept");
                social.Play.WaitFor("ViewGameTable");
                social.Play.WaitFor("ElementLabelName: \"" + inviter + "\"");
            }
        }

        [Fact]
        public void AcceptingTheShownFriendRequestAfterAnotherArrivedBefriendsTheOneShown()
        {
            using (var social = new SocialPlay())
            {
                // A new player has two friend requests: answering the first shows the second.
                social.Play.Do("click ElementButtonRequestAccept");
                // Keeps the name of the request now shown, which the request about to arrive must
                // not replace.
                string shown = System.Text.RegularExpressions.Regex.Match(social.Play.Do("show"), "ElementLabelRequestName: \"([^\"]+)\"").Groups[1].Value;
                social.Play.Server("friendrequest");
                // The test waits until the server has sent the new invitation, so the check below
                // sees the screen after it arrived.
                social.Play.WaitForServer("SM_FRIEND_INVITATION");
                social.Play.Game.Wait(0.5f);
                Assert.Contains("ElementLabelRequestName: \"" + shown + "\"", social.Play.Do("show"));
                social.Play.Do("click ElementButtonRequestAccept");
                social.Play.Game.Wait(1);
                // The friend added must be the one that was shown, found by the id in that
                // player's record.
                Assert.Contains(social.Record(shown).GetProperty("Id").GetInt64(), social.MyFriends());
            }
        }

        [Fact]
        public void CallingFriendsToMyTableSendsTheInvitationAndTheFriendComes()
        {
            using (var social = new SocialPlay())
            {
                social.JoinPointsTable();
                // Waiting for a sit at seat 2 lets seating settle before a friend is picked.
                social.Play.WaitForServer("sits at seat 2");
                // Picks the first friend whom the server log does not show sitting at any seat.
                string friend = social.MyFriends().Select(social.NameOf).First(n => !social.Play.ServerLog.Contains(n + " sits at seat"));
                // Marks that friend online so they can be called.
                social.Play.Server("online " + social.Record(friend).GetProperty("Id") + " on");
                social.Play.Do("click DynamicPlayerGame2/ElementButtonPlayer");
                social.Play.WaitFor("ElementLabelPlayerName: \"" + friend + "\"");
                social.Play.Do("type ElementInputSearch " + friend);
                social.Play.Do("click ElementCheckboxSelect");
                // Searching by name and ticking the box selects that friend before the call.
                social.Play.Do("click ElementButtonCallToTable");
                social.Play.WaitFor("Your invitation was sent.");
                social.Play.Do("click ButtonConfirm");
                // The friend's seat (its name is shown from the next hand on).
                social.Play.Game.Wait(3);
                // The friend's sit must appear in the server log, which is also the failure
                // message.
                Assert.True(social.Play.ServerLog.Contains(friend + " sits at seat"), social.Play.ServerLog);
            }
        }

        [Fact]
        public void FacebookInviteFromTheLobbyReportsThePickedFriendsAndShowsTheBonus()
        {
            using (var social = new SocialPlay())
            {
                // A guest connects to Facebook first.
                social.Play.Do("click ElementButtonFriend");
                social.Play.Do("click ElementButtonFacebook");
                social.Play.Do("click ElementButtonFacebookConnect");
                social.Play.WaitFor("for connecting with Facebook");
                social.Play.Do("click ButtonConfirm");
                social.Play.Do("click ElementButtonFriend");
                social.Play.Do("click ElementButtonFacebook");
                // The second Facebook tap sends the invite; the client reports three friends, then
                // the invite bonus follows.
                social.Play.WaitFor("You invited 3 friends.");
                social.Play.Do("click ButtonConfirm");
                social.Play.WaitFor("You received 1500 chips for inviting your friends!");
                // Exactly one invite report must reach the server.
                Assert.Equal(1, social.Received("CM_FB_INVITES_REQUEST"));
            }
        }

        [Fact]
        public void LeaderboardOpensOnDailyWithMeFirstAndEachTabAsksForItsRanking()
        {
            using (var social = new SocialPlay())
            {
                string me = social.Play.Player("Name").GetString();
                social.Play.Do("click ElementButtonLeaderboard");
                string daily = social.Play.WaitFor("ElementLabelPlayerName");
                // A disabled button marks the open tab, so the board opens on Daily.
                Assert.Contains("ElementButtonDaily: button disabled", daily);
                // The daily reset lies within a day, so the days count must be 0.
                Assert.Matches("ElementLabelTimerReset: \"0 Days \\d+ Hours \\d+ Minutes Left! \"", daily);
                // The first name on the board must be mine.
                Assert.StartsWith("ElementLabelPlayerName: \"" + me + "\"", daily.Substring(daily.IndexOf("ElementLabelPlayerName")));
                social.Play.Do("click ElementButtonMonthly");
                social.Play.Do("click ElementButtonAllTime");
                social.Play.WaitFor("ElementButtonAllTime: button disabled");
                // Opening asks for the daily ranking and each tab click asks for its own: 1 + 2 =
                // 3 requests.
                Assert.Equal(3, social.Received("CM_REQUEST_LEADERBOARD"));
            }
        }
    }
}
