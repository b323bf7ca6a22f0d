// Stand-in for the game's server: the rummy rules it plays by. A shuffled deck, melds (sets and
// sequences, jokers filling in), hand points (a valid group scores 0, any other its cards'
// points, capped at 80) and the choices of the computer-played seats.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using BranoVex.CardGame.Model;
using Calleza.Packets;

namespace GameServer
{
    static class Rules
    {
        public const int MaxPoints = 80;
        /// <summary>The client holds at most six groups (GroupIdManager).</summary>
        public const int MaxGroups = 6;

        static readonly CardSuit[] Suits = { CardSuit.SPADES, CardSuit.HEARTS, CardSuit.CLUBS, CardSuit.DIAMONDS };

        public static List<Card> ShuffledDeck(int decks, int jokersPerDeck, Random random)
        {
            var cards = new List<Card>();
            short id = 0;
            for (int d = 0; d < decks; d++)
            {
                foreach (var suit in Suits)
                {
                    for (var rank = CardRank.TWO; rank <= CardRank.ACE; rank++)
                    {
                        cards.Add(new Card { id = id++, suit = suit, rank = rank });
                    }
                }
                for (int j = 0; j < jokersPerDeck; j++)
                {
                    cards.Add(new Card { id = id++, suit = CardSuit.JOKER, rank = CardRank.JOKER });
                }
            }
            Shuffle(cards, random);
            return cards;
        }

        public static void Shuffle(List<Card> cards, Random random)
        {
            for (int i = cards.Count - 1; i > 0; i--)
            {
                int k = random.Next(i + 1);
                (cards[i], cards[k]) = (cards[k], cards[i]);
            }
        }

        /// <summary>Cards of the cut joker's rank are wild; a printed joker cut makes aces wild.</summary>
        public static CardRank WildRank(Card cutJoker)
        {
            return cutJoker.rank == CardRank.JOKER ? CardRank.ACE : cutJoker.rank;
        }

        public static bool IsJoker(Card card, CardRank wild)
        {
            return card.rank == CardRank.JOKER || card.rank == wild;
        }

        public static int Points(Card card, CardRank wild)
        {
            if (IsJoker(card, wild))
            {
                return 0;
            }
            return card.rank >= CardRank.JACK ? 10 : (int)card.rank + 2;
        }

        /// <summary>The dealt hand as the client shows it: one group a suit, in suit order.</summary>
        public static List<List<Card>> GroupBySuit(IEnumerable<Card> cards)
        {
            return cards.GroupBy(c => c.suit).OrderBy(g => g.Key)
                .Select(g => g.OrderBy(c => c.rank).ToList()).ToList();
        }

        /// <summary>3 or 4 of a rank in different suits, or 3+ running in one suit (ace low or high).</summary>
        public static bool IsMeld(IList<Card> cards, CardRank wild)
        {
            if (cards.Count < 3)
            {
                return false;
            }
            var naturals = cards.Where(c => !IsJoker(c, wild)).ToList();
            if (naturals.Count <= 1)
            {
                return true;
            }
            if (naturals.All(c => c.rank == naturals[0].rank))
            {
                return cards.Count <= 4 && naturals.Select(c => c.suit).Distinct().Count() == naturals.Count;
            }
            if (naturals.Any(c => c.suit != naturals[0].suit))
            {
                return false;
            }
            return FitsRun(naturals.Select(c => HighValue(c.rank)).ToList(), cards.Count)
                || FitsRun(naturals.Select(c => LowValue(c.rank)).ToList(), cards.Count);
        }

        static int HighValue(CardRank rank)
        {
            return (int)rank + 2;
        }

        static int LowValue(CardRank rank)
        {
            return rank == CardRank.ACE ? 1 : (int)rank + 2;
        }

        static bool FitsRun(List<int> values, int length)
        {
            values.Sort();
            return values.Distinct().Count() == values.Count && values[values.Count - 1] - values[0] + 1 <= length && length <= 14;
        }

        /// <summary>Points of a hand as grouped: valid groups score 0, the rest their cards.</summary>
        public static int HandPoints(IEnumerable<IList<Card>> groups, CardRank wild)
        {
            int points = groups.Where(g => !IsMeld(g, wild)).SelectMany(g => g).Sum(c => Points(c, wild));
            return Math.Min(points, MaxPoints);
        }

        public static int Deadwood(IList<Card> hand, CardRank wild)
        {
            return new MeldSearch(hand, wild).Deadwood();
        }

        /// <summary>The computer's layout of a hand: its best melds, then what is left.</summary>
        public static List<List<Card>> Arrange(IList<Card> hand, CardRank wild)
        {
            return new MeldSearch(hand, wild).Groups();
        }

        /// <summary>The card whose discard leaves the least deadwood; ties go to the dearer card.</summary>
        public static Card BestDiscard(IList<Card> hand, CardRank wild, out int deadwoodAfter)
        {
            Card best = null;
            deadwoodAfter = int.MaxValue;
            foreach (var card in hand)
            {
                int left = Deadwood(hand.Where(c => c != card).ToList(), wild);
                if (left < deadwoodAfter || (left == deadwoodAfter && Points(card, wild) > Points(best, wild)))
                {
                    best = card;
                    deadwoodAfter = left;
                }
            }
            return best;
        }
    }

    /// <summary>
    /// The least deadwood over every way of laying a hand out in melds: a search over the
    /// natural cards (lowest first: either deadwood or in one of its candidate melds), with the
    /// jokers as a count.
    /// </summary>
    class MeldSearch
    {
        readonly CardRank wild;
        readonly List<Card> naturals;
        readonly List<Card> jokers;
        readonly List<(int mask, int jokers)>[] meldsFrom;
        readonly Dictionary<(int, int), (int cost, int mask, int jokers)> memo = new Dictionary<(int, int), (int, int, int)>();

        public MeldSearch(IList<Card> hand, CardRank wild)
        {
            this.wild = wild;
            naturals = hand.Where(c => !Rules.IsJoker(c, wild)).OrderBy(c => c.suit).ThenBy(c => c.rank).ToList();
            jokers = hand.Where(c => Rules.IsJoker(c, wild)).ToList();
            meldsFrom = naturals.Select(c => new List<(int, int)>()).ToArray();
            AddSets();
            AddRuns();
        }

        int All
        {
            get { return (1 << naturals.Count) - 1; }
        }

        void Add(int mask, int jokersNeeded)
        {
            if (mask != 0 && jokersNeeded <= jokers.Count)
            {
                meldsFrom[BitOperations.TrailingZeroCount(mask)].Add((mask, jokersNeeded));
            }
        }

        void AddSets()
        {
            foreach (var rank in naturals.Select(c => c.rank).Distinct())
            {
                var indexes = Enumerable.Range(0, naturals.Count).Where(i => naturals[i].rank == rank).ToList();
                for (int pick = 1; pick < 1 << indexes.Count; pick++)
                {
                    var chosen = Bits(pick).Select(b => indexes[b]).ToList();
                    if (chosen.Count <= 4 && chosen.Select(i => naturals[i].suit).Distinct().Count() == chosen.Count)
                    {
                        Add(chosen.Sum(i => 1 << i), Math.Max(0, 3 - chosen.Count));
                    }
                }
            }
        }

        void AddRuns()
        {
            foreach (var suit in naturals.Select(c => c.suit).Distinct())
            {
                for (int start = 1; start <= 12; start++)
                {
                    for (int length = 3; start + length - 1 <= 14; length++)
                    {
                        int mask = 0, missing = 0;
                        for (int value = start; value < start + length; value++)
                        {
                            int i = naturals.FindIndex(c => c.suit == suit && ((int)c.rank + 2 == value || (c.rank == CardRank.ACE && value == 1)));
                            if (i < 0)
                            {
                                missing++;
                            }
                            else
                            {
                                mask |= 1 << i;
                            }
                        }
                        if (missing > jokers.Count)
                        {
                            break;
                        }
                        Add(mask, missing);
                    }
                }
            }
        }

        static IEnumerable<int> Bits(int mask)
        {
            for (int b = 0; mask >> b != 0; b++)
            {
                if ((mask >> b & 1) != 0)
                {
                    yield return b;
                }
            }
        }

        /// <summary>Best choice for the remaining cards; jokers -1 means the lowest card stays deadwood.</summary>
        (int cost, int mask, int jokers) Solve(int rest, int jokersLeft)
        {
            if (rest == 0)
            {
                return (0, 0, 0);
            }
            (int, int, int) known;
            if (memo.TryGetValue((rest, jokersLeft), out known))
            {
                return known;
            }
            int low = BitOperations.TrailingZeroCount(rest);
            int lowBit = 1 << low;
            var best = (cost: Rules.Points(naturals[low], wild) + Solve(rest & ~lowBit, jokersLeft).cost, mask: lowBit, jokers: -1);
            foreach (var (mask, need) in meldsFrom[low])
            {
                if ((mask & rest) == mask && need <= jokersLeft)
                {
                    int cost = Solve(rest & ~mask, jokersLeft - need).cost;
                    if (cost < best.cost)
                    {
                        best = (cost, mask, need);
                    }
                }
            }
            memo[(rest, jokersLeft)] = best;
            return best;
        }

        public int Deadwood()
        {
            return Solve(All, jokers.Count).cost;
        }

        public List<List<Card>> Groups()
        {
            var groups = new List<List<Card>>();
            var deadwood = new List<Card>();
            var spare = new Queue<Card>(jokers);
            int rest = All;
            while (rest != 0)
            {
                var step = Solve(rest, spare.Count);
                var cards = Bits(step.mask).Select(b => naturals[b]).ToList();
                if (step.jokers < 0)
                {
                    deadwood.AddRange(cards);
                }
                else
                {
                    for (int j = 0; j < step.jokers; j++)
                    {
                        cards.Add(spare.Dequeue());
                    }
                    groups.Add(cards);
                }
                rest &= ~step.mask;
            }
            while (spare.Count > 0)
            {
                var joker = spare.Dequeue();
                var home = groups.FirstOrDefault(g => Rules.IsMeld(g.Concat(new[] { joker }).ToList(), wild));
                (home ?? deadwood).Add(joker);
            }
            if (deadwood.Count > 0)
            {
                groups.Add(deadwood);
            }
            while (groups.Count > Rules.MaxGroups)
            {
                groups[groups.Count - 2].AddRange(groups[groups.Count - 1]);
                groups.RemoveAt(groups.Count - 1);
            }
            return groups;
        }
    }
}
