/*
 * A friend list is opened at a Points table, and the server then pushes friend packets for one id.
 * The test reads the screen dump to check that the row appears, disappears on removal, and that
 * its online toggle follows logout and login.
 */
using Calleza.Packets;
using Xunit;

namespace Rummy.Tests.Social
{
    /// <summary>
    /// Rule: the friend list (the play-with-friends rows) follows the server: a new friend is added,
    /// a removed one goes, and the online light follows logins and logouts.
    /// </summary>
    public class FriendListTests
    {
        const long Zara = 9001;

        static SocialPlay WithFriendListOpen()
        {
            var social = new SocialPlay();
            social.JoinPointsTable();
            // Clicking the player at seat 2 opens the list of friends to call, and the
            // call-to-table button shows that the list is up.
            social.Play.Do("click DynamicPlayerGame2/ElementButtonPlayer");
            social.Play.WaitFor("ElementButtonCallToTable");
            // The friend arrives online with the notification suppressed, so no popup covers the
            // list.
            social.Send(new SM_NEW_FRIEND_DATA
            {
                friendData = new FriendPacketData { id = Zara, displayName = "Zara", online = true }, supressNotification = true
            });
            return social;
        }

        static string ZarasRow(bool online)
        {
            // The name line is followed by its online toggle line in the dump, so one WaitFor
            // matches the name and the light together.
            return "ElementLabelPlayerName: \"Zara\"\n      ElementToggleOnline: sprite " + (online ? "toggle_on" : "toggle_off");
        }

        [Fact]
        public void NewFriendIsAddedAndRemovedFriendGoes()
        {
            using (var social = WithFriendListOpen())
            {
                social.Play.WaitFor(ZarasRow(true));
                social.Send(new SM_REMOVE_FRIEND { removedFriendId = Zara });
                // The name no longer appears anywhere in the dump after the removal.
                Assert.DoesNotContain("\"Zara\"", social.Play.Do("show"));
            }
        }

        [Fact]
        public void OnlineLightFollowsLogoutAndLogin()
        {
            using (var social = WithFriendListOpen())
            {
                social.Send(new SM_FRIEND_LOGGED_OUT { friendId = Zara });
                social.Play.WaitFor(ZarasRow(false));
                social.Send(new SM_FRIEND_LOGGED_IN { friendId = Zara });
                social.Play.WaitFor(ZarasRow(true));
            }
        }
    }
}
