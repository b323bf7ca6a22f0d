/*
 * Checks that a guest login ends on the lobby showing the name and chips from the server's player
 * record, plus the invite button.
 */
using Xunit;

namespace Rummy.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public void LogInAsGuestShowsTheLobbyWithTheNameTheServerSent()
        {
            using (var play = new Play())
            {
                // The lobby text is compared with the record values.
                string lobby = play.LoginAsGuest();
                Assert.Contains("MappedLabelName: \"" + play.Player("Name").GetString() + "\"", lobby);
                Assert.Contains("MappedLabelPlayerChip: \"" + play.Player("Chips").GetInt64() + "\"", lobby);
                Assert.Contains("ElementButtonInviteFriend: button", lobby);
            }
        }
    }
}
