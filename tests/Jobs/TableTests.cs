/*
 * Drives a running game through Play by sending text commands such as "click", "drag", "back" and
 * "show", and checks the text screen that "show" returns, the server log and counts from
 * play.Count. A set of parsers turns that screen into card names. Block cuts out one indented
 * subtree, Groups and Hand read the cards of the hand, OpenCard reads the top of the open deck,
 * and CardName names each card as "K Spade" or "Joker". ServerCard maps the server log's names to
 * the same form, so a logged deal can be compared with the screen. WaitUntil polls the screen
 * while the game advances, and fails the test with the last screen it saw. Each test opens a Play
 * in a using block and starts either from the lobby (InLobby) or from a dealt Points hand (Dealt).
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Rummy.Tests.Jobs
{
    /// <summary>
    /// Playing at a table through the real start, against computer-played seats: joining, the dealt
    /// hand, drawing, discarding, grouping, finishing and declaring, dropping, leaving, resuming.
    /// </summary>
    public class TableTests
    {
        /// <summary>Short times, so that a hand comes quickly; my turns are 4 s; computer seats do not drop.</summary>
        private static readonly string[] Fast = { "--countdown-seconds", "1", "--result-seconds", "2", "--turn-seconds", "4", "--no-computer-drops" };

        /// <summary>A countdown long enough for a second computer seat, so that the hand goes on after my drop.</summary>
        private static readonly string[] ThreeSeats = { "--countdown-seconds", "3", "--result-seconds", "2", "--turn-seconds", "4", "--no-computer-drops" };

        /// <summary>
        /// Starts a game with the given server options and brings it to the lobby. When no options
        /// are passed (as with InLobby() or Dealt()), the Fast options are used instead.
        /// </summary>
        private static Play InLobby(params string[] serverArgs)
        {
            var play = new Play(serverArgs.Length == 0 ? Fast : serverArgs);
            play.Lobby();
            return play;
        }

        /// <summary>Joins a Points table from the lobby and waits for the dealt hand.</summary>
        private static Play Dealt(params string[] serverArgs)
        {
            var play = InLobby(serverArgs);
            play.Do("click ElementButtonPointsRummy");
            // Thirteen cards on screen is the sign that the deal has arrived.
            WaitForHand(play, 13);
            return play;
        }

        /// <summary>
        /// Waits until the hand on screen holds exactly the given number of cards. The tests use 14
        /// after a draw, 13 after a discard or a deal, and 0 once a drop or a result has cleared
        /// the hand.
        /// </summary>
        private static string WaitForHand(Play play, int cards, float seconds = 20)
        {
            return WaitUntil(play, screen => Hand(screen).Count == cards, "a hand of " + cards + " cards", seconds);
        }

        /// <summary>Runs the game until the screen fits, and returns that screen.</summary>
        private static string WaitUntil(Play play, System.Func<string, bool> fits, string what, float seconds = 15)
        {
            // The time limit is measured on a real stopwatch, while the game itself advances only
            // through play.Game.Wait between polls.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            string screen = play.Do("show");
            // The screen is checked before any wait, so a screen that already fits returns at once
            // without advancing the game.
            while (!fits(screen))
            {
                // The check runs before each wait, so a timeout fails with the last screen in the
                // message. This makes it possible to see what was on screen instead.
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "no " + what + " on the screen:\n" + screen);
                play.Game.Wait(0.2f);
                screen = play.Do("show");
            }
            return screen;
        }

        /// <summary>My turn has come when the drop button shows.</summary>
        private static void WaitForMyTurn(Play play)
        {
            // Allows 25 s, more than WaitUntil's default, because my turn may come only after the
            // other seats have played.
            play.WaitFor("ButtonGameDrop: button", 25);
        }

        /// <summary>The groups of the hand on the screen, their cards named as "K Spade", "10 Heart", "Joker".</summary>
        private static List<List<string>> Groups(string screen)
        {
            // Cuts out the hand widget's subtree and splits it at each group header, then splits
            // each group at each card header. Skip(1) drops the text before the first header at
            // both levels. When the hand widget is absent, Block returns "", the split yields one
            // piece, and Skip(1) leaves no groups, so Hand counts 0.
            return Regex.Split(Block(screen, "  ElementWidgetHand:"), @"\n\s+DynamicPlayingCardGroup\(Clone\):").Skip(1)
                .Select(g => Regex.Split(g, @"\n\s+DynamicGroupedPlayingCard\(Clone\):").Skip(1).Select(CardName).ToList())
                .ToList();
        }

        /// <summary>
        /// The hand as one list, group by group in screen order. The tests also use this order for
        /// the card indices they click and drag.
        /// </summary>
        private static List<string> Hand(string screen)
        {
            return Groups(screen).SelectMany(g => g).ToList();
        }

        /// <summary>The top of the open deck.</summary>
        private static string OpenCard(string screen)
        {
            // Looks for the OpenCard subtree only inside DynamicDeckOpen. With no open card, Block
            // returns "" and CardName gives " ", an empty rank and an empty suit joined by the
            // space. This is why tests wait for a result other than " ".
            return CardName(Block(Block(screen, "  DynamicDeckOpen:"), "    OpenCard:"));
        }

        /// <summary>
        /// Names one card from its screen subtree.
        /// </summary>
        private static string CardName(string card)
        {
            // The joker-face sprite is checked first, so such a card is "Joker" whatever its rank
            // and suit labels say.
            if (card.Contains("Joker_Face"))
            {
                return "Joker";
            }
            // Takes the quoted rank label and the suit sprite's name. For example,
            // MappedLabelRank: "K" and FrontCardSuit: sprite Spade give "K Spade". A missing part
            // becomes an empty string.
            return Regex.Match(card, "MappedLabelRank: \"([^\"]*)\"").Groups[1].Value + " " + Regex.Match(card, "FrontCardSuit: sprite (\\w+)").Groups[1].Value;
        }

        /// <summary>A card as the server logs it (HEARTS, NINE) named as on the screen (9 Heart).</summary>
        private static string ServerCard(string suit, string rank)
        {
            if (rank == "JOKER")
            {
                return "Joker";
            }
            // ranks and shown are parallel arrays: the position of the logged rank picks the
            // label. NINE is at index 7, which gives "9". A rank not in the list gives IndexOf -1,
            // and indexing shown with it throws.
            string[] ranks = { "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE", "TEN", "JACK", "QUEEN", "KING", "ACE" };
            string[] shown = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
            // Keeps the first letter, lowercases the middle and drops the last character. For
            // "HEARTS", that is "H" plus "eart" from Substring(1, 4), giving "Heart".
            string name = suit.Substring(0, 1) + suit.Substring(1, suit.Length - 2).ToLowerInvariant();
            return shown[System.Array.IndexOf(ranks, rank)] + " " + name;
        }

        /// <summary>The lines from the given one to the next line indented as much or less.</summary>
        private static string Block(string screen, string first)
        {
            // The leading "\n" makes the match start a line, so a name that occurs inside another
            // line is not taken. The screen's very first line can never match.
            int start = screen.IndexOf("\n" + first);
            if (start < 0)
            {
                return "";
            }
            // The indent is the count of leading spaces in first. For "  DynamicDeckOpen:" it is
            // 2.
            int indent = first.Length - first.TrimStart().Length;
            // start + 1 skips the newline, so the header line itself is the first line of the
            // block.
            var lines = screen.Substring(start + 1).Split('\n');
            var block = new List<string> { lines[0] };
            foreach (string line in lines.Skip(1))
            {
                // The block ends at the first following line indented no deeper than the header.
                // An empty line has indent 0, so it also ends the block.
                if (line.Length - line.TrimStart().Length <= indent)
                {
                    break;
                }
                block.Add(line);
            }
            return string.Join("\n", block);
        }

        /// <summary>Draws from the closed deck and returns the drawn card (the hand's new one).</summary>
        private static string DrawClosed(Play play)
        {
            // The hand is read before the click, so the drawn card can be found by difference.
            List<string> before = Hand(play.Do("show"));
            play.Do("click ElementButtonDeckClosed");
            List<string> after = Hand(WaitForHand(play, 14));
            foreach (string card in before)
            {
                // List.Remove takes out one occurrence per card, so a card named twice (such as
                // two jokers) is matched by count.
                after.Remove(card);
            }
            // Single throws unless exactly one card is left. This is a check that the draw added
            // just one card.
            return after.Single();
        }

        // ---- joining

        [Fact]
        public void JoiningFromTheLobbyTileOpensTheTableWithItsInfoAndSeats()
        {
            using (var play = InLobby())
            {
                play.Do("click ElementButtonPool201Rummy");
                // Joining shows the table's info popup first, then the countdown before the deal.
                string screen = play.WaitFor("ViewPopupGameInfo");
                Assert.Contains("ElementLabelTableName: \"Pool 201 #", screen);
                Assert.Contains("ElementLabelGameType: \"POOL_201\"", screen);
                screen = play.WaitFor("Game starts in");
                // My own seat must carry the name from the player's data.
                Assert.True(Block(screen, "  PlayerUser:").Contains("ElementLabelName: \"" + play.Player("Name").GetString() + "\""), screen);
                // The first other seat must have a name by the time the countdown shows.
                Assert.Matches("ElementLabelName: \"\\w+", Block(screen, "  DynamicPlayerGame0:"));
            }
        }

        [Fact]
        public void TheDealtHandShowsThirteenCardsInGroupsWithTheOpenCardAndTheJoker()
        {
            using (var play = Dealt())
            {
                // Waits until both the wild card under the closed deck and the open card have been
                // parsed, since either may show after the hand.
                string screen = WaitUntil(play, s => CardName(Block(s, "    ClosedDeckWild:")) != " " && OpenCard(s) != " ", "open card and joker");
                Assert.Equal(13, Hand(screen).Count);
                Assert.True(Groups(screen).Count > 1);
                // Reads the server's deal line, "open [id=N,SUIT,RANK], joker [id=N,SUIT,RANK]".
                // Groups 1 and 2 are the open card's suit and rank, and groups 3 and 4 are the
                // joker's.
                Match dealt = Regex.Match(play.ServerLog, @"open \[id=\d+,(\w+),(\w+)\], joker \[id=\d+,(\w+),(\w+)\]");
                Assert.Equal(ServerCard(dealt.Groups[1].Value, dealt.Groups[2].Value), OpenCard(screen));
                Assert.Equal(ServerCard(dealt.Groups[3].Value, dealt.Groups[4].Value), CardName(Block(screen, "    ClosedDeckWild:")));
            }
        }

        [Fact]
        public void AGameTypeSwitchedOffOrTooFewChipsRefuseTheJoinWithAPopupAndKeepTheLobby()
        {
            using (var play = InLobby())
            {
                // Switches off Points games on the server, then advances the game briefly before
                // the click.
                play.Server("game points off");
                play.Game.Wait(0.5f);
                play.Do("click ElementButtonPointsRummy");
                string screen = play.WaitFor("This game type is not available right now.");
                play.Do("click ViewCommonPopupMessage/ButtonConfirm");
                play.WaitFor("ViewCommonLobby");

                // The second refusal comes from chips. With 100 chips, the Pool 101 table asks to
                // buy more while the lobby stays.
                play.Server("chips 100");
                play.WaitFor("MappedLabelPlayerChip: \"100\"");
                play.Do("click ElementButtonPool101Rummy");
                screen = play.WaitFor("You do not have enough chips for this table. Do you want to buy more?");
                Assert.Contains("ViewCommonLobby", screen);
                // Only one match request was sent in all: the switched-off join reached the
                // server, while the chip refusal sent none.
                Assert.Equal(1, play.Count("CM_MATCH_INTO_GAME"));
                play.Do("click ViewCommonPopupConfirmation/ButtonConfirm");
                play.WaitFor("ViewCommonPopupIAP");
                // Confirming opens the purchase popup, and no seat was taken.
                Assert.Equal(0, play.Count("sits at seat"));
            }
        }

        // ---- turns, drawing and discarding

        [Fact]
        public void MyTurnShowsTheBannerAndTheDropButtonAndADrawnCardJoinsTheHand()
        {
            using (var play = Dealt())
            {
                WaitForMyTurn(play);
                Assert.Contains("ElementLabelMessage: \"Your turn!\"", play.Do("show"));
                DrawClosed(play);
                // After drawing, the drop button is no longer offered.
                Assert.DoesNotContain("ButtonGameDrop", play.Do("show"));
                // Index 13 is the fourteenth card, the last in screen order.
                play.Do("click ElementWidgetHand/ButtonPlayingCard[13]");
                play.Do("click ButtonGameDiscard");
                WaitForHand(play, 13);

                // The next turn: the card a computer seat discarded, from the open deck.
                WaitForMyTurn(play);
                // The open deck's top is read only after a one-second wait, and must then be among
                // the 14 cards once drawn.
                play.Game.Wait(1);
                string top = OpenCard(play.Do("show"));
                play.Do("click ElementButtonDeckOpen");
                List<string> hand = Hand(WaitForHand(play, 14));
                Assert.Contains(top, hand);
                // One draw from the closed deck and one from the open deck make two draw messages.
                Assert.Equal(2, play.Count("CM_CARD_DRAWN"));
            }
        }

        [Fact]
        public void ADiscardByButtonByTappingTheOpenDeckOrByDraggingLeavesTheHandAndTopsTheOpenDeck()
        {
            using (var play = Dealt())
            {
                string[] ways = { "button", "tap", "drag" };
                foreach (string way in ways)
                {
                    WaitForMyTurn(play);
                    string card = DrawClosed(play);
                    // The drawn card's position in the hand gives the index to click or drag.
                    int at = Hand(play.Do("show")).IndexOf(card);
                    if (way == "drag")
                    {
                        // Dragging drops the card straight on the open deck's listener, with no
                        // separate discard click.
                        play.Do("drag ElementWidgetHand/DragDropItem[" + at + "] ElementDeckOpenDragListener");
                    }
                    else
                    {
                        play.Do("click ElementWidgetHand/ButtonPlayingCard[" + at + "]");
                        play.Do(way == "button" ? "click ButtonGameDiscard" : "click ElementButtonDeckOpen");
                    }
                    // (the next seat may take it from the open deck soon after)
                    WaitUntil(play, s => Hand(s).Count == 13 && OpenCard(s) == card, card + " on the open deck", 3);
                }
                // Each of the three ways must send one discard message, giving three in all.
                Assert.Equal(3, play.Count("<- 1013 CM_CARD_DISCARDED"));
            }
        }

        // ---- the hand's groups

        [Fact]
        public void GroupSortAndDraggingOntoAnotherGroupRegroupTheHandAndTellTheServer()
        {
            using (var play = Dealt())
            {
                List<string> hand = Hand(play.Do("show"));
                // Selects the first and last cards and groups them.
                play.Do("click ElementWidgetHand/ButtonPlayingCard[0]");
                play.Do("click ElementWidgetHand/ButtonPlayingCard[12]");
                play.Do("click ButtonGameGroup");
                List<List<string>> groups = Groups(play.Do("show"));
                // The new group is the last one and holds the two selected cards. The order is
                // compared sorted.
                Assert.Equal(new[] { hand[0], hand[12] }.OrderBy(c => c), groups.Last().OrderBy(c => c));
                // A total of 13 shows that no card was lost or doubled by regrouping.
                Assert.Equal(13, groups.Sum(g => g.Count));
                Assert.Equal(1, play.Count("CM_CHANGED_GROUP"));

                play.Do("click ElementButtonSort");
                string screen = play.Do("show");
                // Sorting must keep the same cards.
                Assert.Equal(hand.OrderBy(c => c), Hand(screen).OrderBy(c => c));
                // Every group must hold one suit, jokers aside. Each name is split at the space,
                // and part [1] is the suit, a part that "Joker" would not have.
                Assert.All(Groups(screen), g => Assert.True(g.Where(c => c != "Joker").Select(c => c.Split(' ')[1]).Distinct().Count() <= 1));
                // The sort button is gone after sorting.
                Assert.DoesNotContain("ElementButtonSort", screen);
                Assert.Equal(2, play.Count("CM_CHANGED_GROUP"));

                groups = Groups(screen);
                string last = groups.Last().Last();
                // Drags the last card (item 12) onto the first group's listener, so that card must
                // move into group 0.
                play.Do("drag ElementWidgetHand/DragDropItem[12] ElementWidgetHand/DragDropListener[0]");
                Assert.Contains(last, Groups(play.Do("show"))[0]);
                // The third group change message is counted only after a short wait.
                play.Game.Wait(0.3f);
                Assert.Equal(3, play.Count("CM_CHANGED_GROUP"));
            }
        }

        // ---- finishing and declaring

        [Fact]
        public void FinishingAfterConfirmationEndsInTheResultWithEachSeatsHandPointsAndWinnings()
        {
            using (var play = Dealt())
            {
                WaitForMyTurn(play);
                DrawClosed(play);
                // The card selected at ButtonGameFinish is the one taken out of the 14 to finish.
                play.Do("click ElementWidgetHand/ButtonPlayingCard[0]");
                play.Do("click ButtonGameFinish");
                play.WaitFor("Do you want to finish and declare your hand?");
                play.Do("click ViewCommonPopupConfirmation/ButtonConfirm");
                play.WaitFor("ViewCommonPopupGameResult");
                Assert.Contains("CM_FIRST_DECLARE", play.ServerLog);
                Assert.Contains("SM_DECLARATION_PHASE", play.ServerLog);
                // The result clears my hand within 2 s.
                string screen = WaitForHand(play, 0, 2);

                // A finish with a hand that is not all sets and runs counts 80 for the declarer.
                Match result = Regex.Match(play.ServerLog, "result (.*)");
                // The server's result line must give the declarer 80 points and a total of -800.
                // The result row checked next must show the same values.
                Assert.Contains(play.Player("Name").GetString() + " 80 pts -800", result.Value);
                string row = Block(screen, "  DynamicViewGameResultPlayer0:");
                Assert.Contains("ElementLabelPoint: \"80\"", row);
                Assert.Contains("ElementLabelTotalPoints: \"-800\"", row);
                // The row shows 13 cards: the 14 after the draw, less the finishing card.
                Assert.Equal(13, Regex.Matches(row, "ButtonPlayingCard").Count);
                // The winner's total must begin with a digit from 1 to 9, so it is positive and
                // not zero.
                Assert.Matches("ElementLabelTotalPoints: \"[1-9]", Block(screen, "  DynamicViewGameResultWinner:"));

                // The result popup closes by itself within 5 s, since Fast sets --result-seconds
                // 2.
                WaitUntil(play, s => !s.Contains("ViewCommonPopupGameResult"), "closed result", 5);
            }
        }

        [Fact]
        public void WhenAnotherSeatFinishesTheDoneButtonDeclaresMyHand()
        {
            using (var play = InLobby())
            {
                play.Do("click ElementButtonPointsRummy");
                play.WaitFor("ViewGameTable");
                // The server command makes another seat finish, which puts me in the declaring
                // phase.
                play.Server("finish");
                string screen = play.WaitFor("ButtonGameDone: button", 25);
                Assert.Contains("ElementLabelMessage: \"Declare your cards.\"", screen);
                play.Do("click ButtonGameDone");
                screen = play.WaitFor("ViewCommonPopupGameResult");
                // Clicking Done sends the declaration, and the result then lists me as a player.
                Assert.Contains("<- 1016 CM_DECLARED", play.ServerLog);
                Assert.Contains("ElementLabelPlayer: \"" + play.Player("Name").GetString() + "\"", screen);
            }
        }

        [Fact]
        public void APoolHandThatDoesNotEndThePoolShowsTheResultWithoutWinnings()
        {
            using (var play = InLobby())
            {
                play.Do("click ElementButtonPool101Rummy");
                play.WaitFor("ElementLabelTableName: \"Pool 101 #");
                // Closes the info popup so the table is reachable before the server finishes the
                // hand.
                play.Do("click ViewPopupGameInfo/ElementButtonCancel");
                play.Server("finish");
                play.WaitFor("ButtonGameDone: button", 25);
                play.Do("click ButtonGameDone");
                string screen = play.WaitFor("ViewCommonPopupGameResult");
                // One Pool 101 hand does not end the pool. The winner row therefore has points but
                // no total, and so does my row.
                Assert.DoesNotContain("wins the pool", play.ServerLog);
                Assert.Contains("ElementLabelPoint: ", Block(screen, "  DynamicViewGameResultWinner:"));
                Assert.DoesNotContain("ElementLabelTotalPoints", Block(screen, "  DynamicViewGameResultWinner:"));
                Assert.DoesNotContain("ElementLabelTotalPoints", Block(screen, "  DynamicViewGameResultPlayer0:"));
            }
        }

        // ---- dropping

        [Fact]
        public void DroppingClearsTheHandAndShowsTheSeatDropped()
        {
            // ThreeSeats leaves two computer seats, so the hand goes on after my drop.
            using (var play = Dealt(ThreeSeats))
            {
                WaitForMyTurn(play);
                play.Do("click ButtonGameDrop");
                // Dropping clears my hand within 3 s, and my seat shows the dropped status sprite.
                string screen = WaitForHand(play, 0, 3);
                Assert.True(Block(screen, "  PlayerUser:").Contains("ElementSpriteStatus: sprite AA_drapped"), screen);
                Assert.Contains("SM_PLAYER_DROPPED", play.ServerLog);
            }
        }

        [Fact]
        public void LettingMyTurnRunOutRemovesMeFromTheTableWhenTheHandEnds()
        {
            // Appends a second "--turn-seconds", "2" after the Fast options' "4".
            using (var play = Dealt(Fast.Concat(new[] { "--turn-seconds", "2" }).ToArray()))
            {
                WaitForMyTurn(play);
                // After the turn runs out unplayed, the game returns to the lobby with the removal
                // message and no table view.
                string screen = play.WaitFor("You were removed from the table for not playing.", 15);
                Assert.Contains("ViewCommonLobby", screen);
                Assert.DoesNotContain("ViewGameTable (", screen);
                Assert.Contains("SM_REMOVED_FROM_TABLE_TIMEDOUT", play.ServerLog);
                play.Do("click ViewCommonPopupMessage/ButtonConfirm");
                // Joining again works after the removal.
                play.Do("click ElementButtonPointsRummy");
                play.WaitFor("ViewPopupGameInfo");
            }
        }

        // ---- leaving and coming back

        [Fact]
        public void LeavingByTheBackKeyOrTheMenuReturnsToTheLobbyAndJoiningAgainWorks()
        {
            using (var play = InLobby())
            {
                play.Do("click ElementButtonPointsRummy");
                play.WaitFor("ViewPopupGameInfo");
                // Closes the info popup first, so that "back" reaches the table.
                play.Do("click ViewPopupGameInfo/ElementButtonCancel");
                play.Do("back");
                play.WaitFor("Do you really want to leave the table?");
                play.Do("click ViewCommonPopupConfirmation/ButtonConfirm");
                string screen = play.WaitFor("ViewCommonLobby");
                Assert.DoesNotContain("ViewGameTable", screen);
                // Each confirmed leave sends one leave message. The count is 1 after the back key
                // and 2 after the menu.
                Assert.Equal(1, play.Count("CM_LEAVE_TABLE"));

                play.Do("click ElementButtonPool101Rummy");
                play.WaitFor("ElementLabelTableName: \"Pool 101 #");
                play.Do("click ViewPopupGameInfo/ElementButtonCancel");
                play.Do("click ButtonMenu");
                play.WaitFor("ViewCommonPopupMenu");
                play.Do("click ViewCommonPopupMenu/ElementButtonBackToLobby");
                play.WaitFor("Do you really want to leave the table?");
                play.Do("click ViewCommonPopupConfirmation/ButtonConfirm");
                play.WaitFor("ViewCommonLobby");
                Assert.Equal(2, play.Count("CM_LEAVE_TABLE"));
            }
        }

        [Fact]
        public void AfterTheConnectionDropsTheFullGameInfoAndTheHandRestoreTheTable()
        {
            using (var play = Dealt())
            {
                List<string> hand = Hand(play.Do("show"));
                // The server command drops the connection, and the test waits for my turn to show
                // again.
                play.Server("drop");
                play.WaitFor("ButtonGameDrop: button", 25);
                Assert.Contains("-> 1024 SM_FULL_GAME_INFO", play.ServerLog);
                // Assert.Equal on lists compares order too, so the restored hand must match card
                // for card and group for group.
                Assert.Equal(hand, Hand(play.Do("show")));
                Assert.Contains("ViewGameTable", play.Do("show"));
            }
        }

        // ---- popups at the table

        [Fact]
        public void TheTableInfoDiscardHistoryMenuAndThemePopupsOpenFromTheTable()
        {
            using (var play = Dealt())
            {
                // Keeps the open card seen at the start; the discard history must list it.
                string open = OpenCard(WaitUntil(play, s => OpenCard(s) != " ", "open card"));
                play.Do("click ButtonTableInfo");
                Assert.Contains("ElementLabelTableName: \"Points Rummy #", play.WaitFor("ViewPopupGameInfo"));
                play.Do("click ViewPopupGameInfo/ElementButtonCancel");
                play.Do("click ButtonDiscard");
                string screen = play.WaitFor("ViewPopupDiscardedCards");
                // Splits the discard list at lines with exactly four spaces of indent followed by
                // a name and a colon, that is, at each card directly under ListPlayingCard.
                Assert.True(Regex.Split(Block(screen, "  ListPlayingCard:"), @"\n    \S+:").Skip(1).Select(CardName).Contains(open), open + "\n" + screen);
                play.Do("click ViewPopupDiscardedCards/ElementButtonCancel");

                // Each row pairs a menu button with the popup it must open.
                string[,] entries =
                {
                    { "ElementButtonSettings", "ViewCommonPopupSetting" },
                    { "ElementButtonHowToPlay", "ViewCommonPopupHowToPlay" },
                    { "ElementButtonBuyChips", "ViewCommonPopupIAP" },
                };
                for (int i = 0; i < entries.GetLength(0); i++)
                {
                    play.Do("click ButtonMenu");
                    play.WaitFor("ViewCommonPopupMenu");
                    play.Do("click ViewCommonPopupMenu/" + entries[i, 0]);
                    play.WaitFor(entries[i, 1]);
                    // Each popup is closed with "back", and the test waits until it has gone
                    // before opening the menu again.
                    play.Do("back");
                    WaitUntil(play, s => !s.Contains(entries[i, 1]), "closed " + entries[i, 1], 5);
                }

                play.Do("click ButtonTheme");
                play.WaitFor("ViewPopupChangeTheme");
            }
        }
    }
}
