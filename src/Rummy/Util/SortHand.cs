/*
 * Finds melds in a rummy hand. GetSet and GetSequence copy the input, set jokers aside, then scan
 * runs of cards from each start position, using jokers to fill gaps. Each returns the first group
 * reaching the minimum length, or null when none does. GetPureSequence runs GetSequence with
 * jokers removed.
 */
namespace Rummy.Util
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BranoVex.CardGame.Model;

    public class SortHand
    {
        /// <summary>
        /// Public and static, so changing them affects every later search.
        /// </summary>
        public static int minSequenceLength = 3;
        public static int minSetLength = 3;

        /// <summary>
        /// Jokers are removed before GetSequence runs, so the result can only be a sequence without
        /// jokers; null or empty input gives null.
        /// </summary>
        public static List<ICard> GetPureSequence(List<ICard> allCards)
        {
            if (allCards == null || allCards.Count == 0)
            {
                return null;
            }
            List<ICard> cards = new List<ICard>(allCards);
            cards = RemoveJokers(cards);
            return GetSequence(cards);
        }

        public static List<ICard> GetSet(List<ICard> allCards)
        {
            if (allCards == null || allCards.Count == 0)
            {
                return null;
            }

            List<ICard> list = new List<ICard>(allCards);
            List<ICard> jokers = GetJokers(list);
            list = RemoveJokers(list);

            // Sorted by CardRankForSort so that equal ranks sit next to each other.
            list.Sort((cardA, cardB) => CardRankUtil.CardRankForSort(cardA.Rank).CompareTo(CardRankUtil.CardRankForSort(cardB.Rank)));

            List<ICard> partialSetSolution = new List<ICard>();
            bool usedJoker = false;
            // Each start i tries to grow a group of one rank with distinct suits from the cards
            // after it.
            for (int i = 0; i < list.Count - 1; i++)
            {
                partialSetSolution.Clear();
                partialSetSolution.Add(list[i]);
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (CanFormSet(list[j], partialSetSolution))
                    {
                        partialSetSolution.Add(list[j]);
                    }
                    else if (jokers.Count > 0)
                    {
                        // The joker takes the place of the non-matching card, and the scan moves
                        // on past that card.
                        partialSetSolution.Add(jokers.First());
                        jokers.RemoveAt(0);
                        usedJoker = true;
                    }
                    else
                    {
                        // With no jokers left, the scan resumes at j after the loop's i++. For
                        // example, 5♠ 5♥ 7♦: [5♠, 5♥] stops at 7♦, i becomes 1 and then 2, the
                        // loop ends and the result is null.
                        i = j - 1;
                        break;
                    }
                }
                if (partialSetSolution.Count >= minSetLength)
                {
                    return partialSetSolution;
                }
                if (usedJoker)
                {
                    // Jokers from a group that failed go back to the pool for later starts.
                    jokers.AddRange(partialSetSolution.FindAll(card => card.Suit == CardSuit.JOKER));
                }
            }

            return null;
        }

        public static List<ICard> GetSequence(List<ICard> allCards)
        {
            if (allCards == null || allCards.Count == 0)
            {
                return null;
            }

            List<ICard> list = new List<ICard>(allCards);
            List<ICard> jokers = GetJokers(list);
            list = RemoveJokers(list);

            // Cards are grouped by suit in CardSuit enum order, but within a suit they keep their
            // input order.
            list = GroupBySuits(list);
            List<ICard> partialSequenceSolution = new List<ICard>();
            bool usedJoker = false;
            for (int i = 0; i < list.Count - 1; i++)
            {
                partialSequenceSolution.Clear();
                partialSequenceSolution.Add(list[i]);
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (CanFormSequence(list[j], partialSequenceSolution))
                    {
                        partialSequenceSolution.Add(list[j]);
                    }
                    else if (jokers.Count > 0)
                    {
                        partialSequenceSolution.Add(jokers.First());
                        jokers.RemoveAt(0);
                        usedJoker = true;
                        // j-- retries the same card against the group, which is now one longer.
                        // For example, with [4♥] and then 6♥, the rank gap of 2 does not equal 1,
                        // so a joker is added and 6♥ is checked again against 2.
                        j--;
                    }
                    else
                    {
                        i = j - 1;
                        break;
                    }
                }
                if (partialSequenceSolution.Count >= minSequenceLength)
                {
                    return partialSequenceSolution;
                }
                if (usedJoker)
                {
                    jokers.AddRange(partialSequenceSolution.FindAll(card => card.Suit == CardSuit.JOKER));
                }
            }

            return null;
        }

        /// <summary>
        /// The card fits when it has the first card's suit and its rank lies exactly Count steps
        /// from the first card, in either direction: after [4♥, 5♥], 6♥ gives |4−6| = 2 = Count.
        /// The first card is always a non-joker.
        /// </summary>
        static bool CanFormSequence(ICard card, List<ICard> partialSequence)
        {
            var sameSuit = card.Suit == partialSequence.First().Suit;
            var isNextCard = UnityEngine.Mathf.Abs(CardRankUtil.CardRankForSort(partialSequence.First().Rank) - CardRankUtil.CardRankForSort(card.Rank)) == partialSequence.Count;
            return sameSuit && isNextCard;
        }

        /// <summary>
        /// The card fits when it matches the first card's rank and no card already in the group has
        /// its suit.
        /// </summary>
        static bool CanFormSet(ICard card, List<ICard> partialSet)
        {
            bool sameRank = CardRankUtil.CardRankForSort(partialSet.First().Rank) == CardRankUtil.CardRankForSort(card.Rank);
            bool isNewSuit = partialSet.TrueForAll(c => c.Suit != card.Suit);
            return sameRank && isNewSuit;
        }

        static List<ICard> GetJokers(List<ICard> listCards)
        {
            return listCards.FindAll(c => c.Suit == CardSuit.JOKER);
        }

        /// <summary>
        /// Removes jokers from the given list in place and returns the same list.
        /// </summary>
        static List<ICard> RemoveJokers(List<ICard> listCards)
        {
            listCards.RemoveAll(c => c.Suit == CardSuit.JOKER);
            return listCards;
        }

        public static List<ICard> GroupBySuits(List<ICard> listCard)
        {
            var list = new List<ICard>();
            foreach (CardSuit suit in Enum.GetValues(typeof(CardSuit)))
            {
                list.AddRange(listCard.FindAll(c => c.Suit == suit));
            }
            return list;
        }

        /// <summary>
        /// Comparison for List.Sort that orders ascending by CardRankForSort.
        /// </summary>
        public static int SortCardsByRank(ICard cardA, ICard cardB)
        {
            return CardRankUtil.CardRankForSort(cardA.Rank).CompareTo(CardRankUtil.CardRankForSort(cardB.Rank));
        }
    }
}
