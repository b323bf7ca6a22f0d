using Calleza.Packets;
using Rummy.GameState;
using Rummy.GameState.Model;
using Xunit;

namespace Rummy.Tests.GameTable
{
    /// <summary>
    /// Rule: the client's open deck mirrors the server: a discard tops it (a finishing discard does
    /// not), a draw from it uncovers the card beneath; and the open deck may be drawn from only
    /// when the server's turn start allows it (it refuses a joker), else a notice says why.
    /// </summary>
    public class OpenDeckTests
    {
        [Fact]
        public void DiscardsTopTheOpenDeckAndAnOpenDeckDrawUncoversTheCardBeneath()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S 4S"));
                table.Send(table.Turn(1), new SM_CARD_DISCARDED { seatId = 1, discardedCard = Table.Cards("JH")[0] });
                Assert.Equal("JH 4C", Table.Names(table.OpenDeck));
                Assert.Equal(RummyGamerState.WAITING_FOR_TURN, table.State(1));

                table.Send(table.Turn(2), new SM_CARD_DISCARDED { seatId = 2, discardedCard = Table.Cards("8D")[0], finishDeck = true });
                Assert.Equal("JH 4C", Table.Names(table.OpenDeck));

                table.Send(new SM_GAMER_DRAWN_CARD { seatId = 2, closedDeck = true });
                Assert.Equal("JH 4C", Table.Names(table.OpenDeck));

                table.Send(new SM_GAMER_DRAWN_CARD { seatId = 2, closedDeck = false });
                Assert.Equal("4C", Table.Names(table.OpenDeck));
                Assert.Equal("4C", Table.Name(table.OpenDraws[0].NewShownOpenCard));
            }
        }

        [Fact]
        public void TheOpenDeckIsDrawnFromOnlyWhenTheTurnAllowsIt()
        {
            using (var table = new Table())
            {
                table.Deal(new byte[] { 0, 1, 2 }, "*", Table.Group(0, "2S 3S 4S 5S"), Table.Group(1, "2H 3H 4H"), Table.Group(2, "7C 8C 9C"), Table.Group(3, "KD KS KH"));
                table.Send(table.Turn(0, canPickFromOpenDeck: false));
                Assert.False(table.Get<ServiceGame>().CanDrawFromOpenDeck);

                string screen = table.Play.Do("click ElementButtonDeckOpen");
                Assert.Contains("You cannot take a joker from the open deck.", screen + table.Play.Do("show"));
                table.Play.Do("wait 0.5");
                Assert.DoesNotContain("CM_CARD_DRAWN", table.Play.ServerLog);

                table.Send(table.Turn(1), table.Turn(0, canPickFromOpenDeck: true));
                table.Play.Do("click ElementButtonDeckOpen");
                table.Play.Do("wait 0.5");
                Assert.Contains("CM_CARD_DRAWN", table.Play.ServerLog);
            }
        }
    }
}
