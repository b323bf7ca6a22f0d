using System.Collections.Generic;
using System.Linq;
using BranoVex.CardGame.Model;
using Rummy.Util;
using Xunit;

namespace Rummy.Tests.GameTable
{
    /// <summary>
    /// Rule: SortHand finds melds: a set is three cards of one rank in different suits, a
    /// sequence three consecutive ranks of one suit with the ace low; a joker completes either,
    /// but not a pure sequence; the caller's cards are left as they were.
    /// </summary>
    public class SortHandTests
    {
        static List<ICard> Hand(string names)
        {
            return Table.Cards(names).Cast<ICard>().ToList();
        }

        static string Sorted(List<ICard> meld)
        {
            return meld == null ? null : string.Join(" ", meld.Select(Table.Name).OrderBy(n => n));
        }

        [Fact]
        public void ASetIsThreeOfARankInDifferentSuitsOrAPairWithAJoker()
        {
            Assert.Equal("5D 5H 5S", Sorted(SortHand.GetSet(Hand("5S 9C 5H 5D"))));
            Assert.Null(SortHand.GetSet(Hand("5S 5S 5H 9C")));
            Assert.Equal("* 5H 5S", Sorted(SortHand.GetSet(Hand("5S 5H 9C *"))));
        }

        [Fact]
        public void ASequenceIsConsecutiveRanksOfOneSuitWithTheAceLow()
        {
            Assert.Equal("AS 2S 3S", Table.Names(SortHand.GetSequence(Hand("AS 2S 3S"))));
            Assert.Null(SortHand.GetSequence(Hand("5S 6S 7H")));
        }

        [Fact]
        public void AJokerCompletesASequenceButNotAPureOneAndTheCallersCardsStay()
        {
            List<ICard> cards = Hand("4H 5H 9H *");

            Assert.Equal("4H 5H *", Table.Names(SortHand.GetSequence(cards)));
            Assert.Equal("5H * 7H", Table.Names(SortHand.GetSequence(Hand("5H 7H *"))));
            Assert.Null(SortHand.GetPureSequence(cards));
            Assert.Equal("4H 5H 9H *", Table.Names(cards));
        }
    }
}
