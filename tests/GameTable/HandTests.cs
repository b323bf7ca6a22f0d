using BranoVex.CardGame.Model;
using Calleza.Packets;
using Rummy.GameTable.Interface.PlayingCard;
using Xunit;

namespace Rummy.Tests.GameTable
{
    /// <summary>
    /// Rule: ServiceGameTableHand keeps my hand in groups: the server's groups keep their ids and
    /// are sorted by rank (ace low); grouping moves the selected cards into a new group with the
    /// lowest free id, or into the last group once the six ids are taken; sorting makes one group
    /// per suit; a dragged card goes before the card it is dropped on; an emptied group goes;
    /// a drawn card joins the hand and my discard leaves it.
    /// </summary>
    public class HandTests
    {
        [Fact]
        public void TheDealtHandKeepsTheServerGroupIdsSortedByRankAceLow()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(4, "KS AS 5S 10S"), Table.Group(2, "9H 2H JH"));

                Assert.Equal("2:2H 9H JH | 4:AS 5S 10S KS", table.Hand());
            }
        }

        [Fact]
        public void GroupingMovesTheSelectedCardsIntoANewGroupWithTheLowestFreeId()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S 4S"), Table.Group(2, "8H"), Table.Group(3, "QD 5C KC"));
                var selection = table.Get<ManagerSelectPlayingCard>();
                selection.Select(table.Card("KC"));
                selection.Select(table.Card("8H"));

                table.Get<ServiceGameTableHand>().GroupCards();

                Assert.Equal("0:2S 3S 4S | 1:8H KC | 3:5C QD", table.Hand());
            }
        }

        [Fact]
        public void OnceTheSixGroupIdsAreTakenGroupingAddsToTheLastGroup()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S"), Table.Group(1, "4H 5H"), Table.Group(2, "6C 7C"),
                    Table.Group(3, "8D 9D"), Table.Group(4, "10S JS"), Table.Group(5, "QH KH"));
                var selection = table.Get<ManagerSelectPlayingCard>();
                selection.Select(table.Card("7C"));
                selection.Select(table.Card("2S"));

                table.Get<ServiceGameTableHand>().GroupCards();

                Assert.Equal("0:3S | 1:4H 5H | 2:6C | 3:8D 9D | 4:10S JS | 5:QH KH 7C 2S", table.Hand());
            }
        }

        [Fact]
        public void SortingMakesOneGroupPerSuitInSuitOrder()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(1, "KD 3S *"), Table.Group(3, "AD 9S 5D"), Table.Group(4, "QC"));

                table.Get<ServiceGameTableHand>().Sort();

                Assert.Equal("0:3S 9S | 1:QC | 2:AD 5D KD | 3:*", table.Hand());
            }
        }

        [Fact]
        public void ADraggedCardGoesBeforeTheCardItIsDroppedOnAndItsEmptiedGroupGoes()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S 5S"), Table.Group(1, "4S"));
                var hand = table.Get<ServiceGameTableHand>();

                hand.MoveCardToCardGroup(table.Card("4S"), table.Card("5S"));

                Assert.Equal("0:2S 3S 4S 5S", table.Hand());
            }
        }

        [Fact]
        public void ADrawnCardJoinsTheHandAndMyDiscardLeavesIt()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S 4S 5S"), Table.Group(1, "2H 3H 4H"), Table.Group(3, "7C 8C 9C"), Table.Group(4, "KD KS KH"));
                table.Send(table.Turn(0));
                Card drawn = Table.Cards("6S")[0];

                table.Send(new SM_GAMER_DRAWN_CARD { seatId = 0, closedDeck = true },
                    new SM_SEND_MY_DRAWN_CARD { gameId = Table.GameId, card = new GroupedCard { groupId = 2, card = drawn } });
                Assert.Equal("0:2S 3S 4S 5S | 1:2H 3H 4H | 2:6S | 3:7C 8C 9C | 4:KD KS KH", table.Hand());

                table.Send(new SM_CARD_DISCARDED { seatId = 0, discardedCard = (Card)table.Card("3H") });
                Assert.Equal("0:2S 3S 4S 5S | 1:2H 4H | 2:6S | 3:7C 8C 9C | 4:KD KS KH", table.Hand());
                Assert.Contains("CM_CHANGED_GROUP", table.Play.ServerLog);
            }
        }
    }
}
