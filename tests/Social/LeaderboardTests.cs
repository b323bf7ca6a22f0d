/*
 * The leaderboard is opened once, which sends one request, and then a board is injected as if it
 * were the server's answer. The board is closed and reopened, and the request count in the server
 * log shows whether the cache was used. The refresh time is given in local DateTime ticks and the
 * reset time in Unix milliseconds, and each test moves one of them into the past.
 */
using System;
using Calleza.Packets;
using Xunit;

namespace Rummy.Tests.Social
{
    /// <summary>
    /// Rule: a leaderboard already received is shown again from the cache until its refresh time
    /// (.NET ticks) or its reset time (server epoch ms) has passed; then it is asked for again.
    /// </summary>
    public class LeaderboardTests
    {
        const byte Daily = 3;

        /// <summary>
        /// The board holds one entry, named "Zed", that only this injected packet supplies, so
        /// seeing that name proves the cached board is on screen.
        /// </summary>
        static SM_LEADERBOARD Board(DateTime refresh, DateTimeOffset reset)
        {
            return new SM_LEADERBOARD
            {
                groupId = 0, rankingId = Daily, refreshTime = refresh.Ticks, resetTime = reset.ToUnixTimeMilliseconds(),
                topPlayers = new[] { new LeaderboardEntry { playerId = 9001, displayName = "Zed", points = 777 } },
                currentPlayerPosition = 2, currentPlayerPoints = 5
            };
        }

        static void Reopen(SocialPlay social)
        {
            // Cancel closes the board, and the button reopens it; waiting for a name label makes
            // sure the view is built before it is read.
            social.Play.Do("click ElementButtonCancel");
            social.Play.Do("click ElementButtonLeaderboard");
            social.Play.WaitFor("ElementLabelPlayerName");
        }

        [Fact]
        public void ReopenedWithinRefreshAndResetTimeShowsTheCachedList()
        {
            using (var social = new SocialPlay())
            {
                social.Play.Do("click ElementButtonLeaderboard");
                social.Play.WaitFor("ElementLabelPlayerName");
                // Refresh is 5 minutes ahead and reset is 1 hour ahead, so neither has passed when
                // the board is reopened.
                social.Send(Board(DateTime.Now.AddMinutes(5), DateTimeOffset.UtcNow.AddHours(1)));
                Reopen(social);
                Assert.Contains("ElementLabelPlayerName: \"Zed\"", social.Play.Do("show"));
                // Only the first open asked the server, so the reopen was served from the cache.
                Assert.Equal(1, social.Received("CM_REQUEST_LEADERBOARD"));
            }
        }

        [Fact]
        public void ReopenedAfterTheRefreshTimeAsksAgain()
        {
            using (var social = new SocialPlay())
            {
                social.Play.Do("click ElementButtonLeaderboard");
                social.Play.WaitFor("ElementLabelPlayerName");
                social.Send(Board(DateTime.Now.AddSeconds(-1), DateTimeOffset.UtcNow.AddHours(1)));
                Reopen(social);
                // The short wait lets the second request reach the server log before it is
                // counted.
                social.Play.Game.Wait(0.5f);
                Assert.Equal(2, social.Received("CM_REQUEST_LEADERBOARD"));
                // The new answer replaces the injected board, so its entry is gone.
                Assert.DoesNotContain("\"Zed\"", social.Play.Do("show"));
            }
        }

        [Fact]
        public void ReopenedAfterTheResetTimeAsksAgain()
        {
            using (var social = new SocialPlay())
            {
                social.Play.Do("click ElementButtonLeaderboard");
                social.Play.WaitFor("ElementLabelPlayerName");
                // Refresh is still ahead, but the reset time has passed, and that alone is enough
                // to ask again.
                social.Send(Board(DateTime.Now.AddMinutes(5), DateTimeOffset.UtcNow.AddSeconds(-1)));
                Reopen(social);
                social.Play.Game.Wait(0.5f);
                Assert.Equal(2, social.Received("CM_REQUEST_LEADERBOARD"));
                Assert.DoesNotContain("\"Zed\"", social.Play.Do("show"));
            }
        }
    }
}
