using Calleza.Packets;
using Rummy.Player;
using Rummy.PopupProfile;
using Xunit;

namespace Rummy.Tests.Social
{
    /// <summary>
    /// Rule: a profile request is sent again every 5 s until the answer about that player arrives;
    /// an answer about someone else does not stop it.
    /// </summary>
    public class ProfileTests
    {
        const long Nobody = 424242; // unknown to the server stand-in, which leaves the request unanswered

        [Fact]
        public void ProfileRequestIsRepeatedUntilItsOwnAnswerArrives()
        {
            using (var social = new SocialPlay())
            {
                var info = new PublicPlayerInfo { uniqueId = Nobody, displayName = "Nobody", level = 1 };
                social.Get<RummyServiceProfile>().RequestGameProfile(social.Get<IFactoryPlayerData>().CreatePlayerData(info, new PlayerStatsPacket()));
                social.Play.Game.Wait(0.5f);
                social.Send(new SM_PROFILE_RESPONSE
                {
                    playerInfo = new PublicPlayerInfo { uniqueId = Nobody + 1, displayName = "Somebody", level = 1 },
                    stats = new PlayerStatsPacket(), online = true
                });
                social.Play.Game.Wait(10);
                Assert.Equal(3, social.Received("CM_PROFILE_REQUEST"));

                social.Send(new SM_PROFILE_RESPONSE { playerInfo = info, stats = new PlayerStatsPacket { gamesWon = 7, gamesPlayed = 9 }, online = true });
                social.Play.WaitFor("ElementLabelHandsWon: \"7 / 9\"");
                social.Play.Game.Wait(6);
                Assert.Equal(3, social.Received("CM_PROFILE_REQUEST"));
            }
        }
    }
}
