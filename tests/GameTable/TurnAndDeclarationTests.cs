/*
 * Drives ServiceGame through server packets and checks the seat states it stores. Each test opens
 * a Table, which logs in as guest and seats the player at seat 0, with seats 1 and 2 taken and
 * seat 3 empty. The test deals a hand, then feeds turn, drop, timeout, declaration or full-game
 * packets through Send, which runs frames until the client has handled them. It reads the results
 * back from the table data, the captured game-start and turn events, the open deck and the hand
 * service. Disposing the Table stops the server process and resets the engine.
 */
using System;
using Calleza.Packets;
using Rummy.GameState.Model;
using Rummy.GameTable.Interface.PlayingCard;
using Xunit;

namespace Rummy.Tests.GameTable
{
    /// <summary>
    /// Rule: ServiceGame turns the server's game, turn, declaration and drop packets into seat
    /// states: the dealt seats wait for their turn, one seat at a time is active, the declarer is
    /// declared while the seats waiting for their turn must declare, a dropped seat stays dropped.
    /// </summary>
    public class TurnAndDeclarationTests
    {
        [Fact]
        public void GameStartPutsTheDealtSeatsInTheGameAndShowsTheOpenCard()
        {
            // The using block disposes the Table even when an assertion fails, so the next test
            // does not find the port taken.
            using (var table = new Table())
            {
                // Seat 3 is empty and seat 2 is not dealt in.
                table.Deal(new byte[] { 3, 0, 1 }, "QH", Table.Group(0, "2S 3S 4S"));

                Assert.Equal(RummyGamerState.WAITING_FOR_TURN, table.State(0));
                Assert.Equal(RummyGamerState.WAITING_FOR_TURN, table.State(1));
                // Seat 2 is seated but missing from the dealt seats, so it waits for the next game
                // instead of a turn.
                Assert.Equal(RummyGamerState.WAITING_FOR_NEXT_GAME, table.State(2));
                Assert.True(table.Started.NewGame);
                Assert.Equal("QH", Table.Name(table.Started.OpenCard));
                // Right after the deal the open deck holds only the open card.
                Assert.Equal("QH", Table.Names(table.OpenDeck));
            }
        }

        [Fact]
        public void TurnStartMakesOneSeatActiveAndThePreviousOneWaitUnlessItDropped()
        {
            using (var table = new Table())
            {
                // The short Deal deals seats 0, 1 and 2, with 4C as the open card.
                table.Deal(Table.Group(0, "2S 3S 4S"));

                table.Send(table.Turn(1));
                Assert.Equal(RummyGamerState.ACTIVE_TURN, table.State(1));

                table.Send(table.Turn(0));
                Assert.Equal(RummyGamerState.WAITING_FOR_TURN, table.State(1));
                Assert.Equal(RummyGamerState.ACTIVE_TURN, table.State(0));
                // Seat 0 is the player's, so this turn event marks the player's own turn.
                Assert.True(table.Turns[table.Turns.Count - 1].IsMyPlayer);

                // Both packets go in one Send; seat 0 stays dropped even when the turn moves on to
                // seat 2.
                table.Send(new SM_PLAYER_DROPPED { seatId = 0, gameId = Table.GameId }, table.Turn(2));
                Assert.Equal(RummyGamerState.DROPPED, table.State(0));
                Assert.Equal(RummyGamerState.ACTIVE_TURN, table.State(2));
                Assert.False(table.Turns[table.Turns.Count - 1].IsMyPlayer);
            }
        }

        [Fact]
        public void DeclarationPhaseMakesTheDeclarerDeclaredAndTheWaitingSeatsDeclareByTheDeadline()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S 4S"));
                // Seat 2 takes a turn and drops, then seat 1 takes the turn, so seat 1 is active,
                // seat 0 waits and seat 2 is dropped.
                table.Send(table.Turn(2), new SM_PLAYER_DROPPED { seatId = 2, gameId = Table.GameId }, table.Turn(1));
                // Server time in milliseconds, 30 seconds ahead.
                long deadline = Table.ServerTimeIn(30);

                table.Send(new SM_DECLARATION_PHASE { seatId = 1, endDeclarationPhaseServerTime = deadline });

                Assert.Equal(RummyGamerState.DECLARED, table.State(1));
                // Seat 0 was waiting for its turn, so it now has to declare.
                Assert.Equal(RummyGamerState.DECLARATION, table.State(0));
                Assert.Equal(RummyGamerState.DROPPED, table.State(2));
                DateTime end = table.Data.SeatsData[0].Data.GameData.EndDeclarationLocalTime.Data;
                // The deadline is 30 s ahead, and Send has already run about 0.4 s of frames,
                // leaving about 29.6 s. The range of 25 to 31 allows for that lost time and for
                // converting the deadline to local time.
                Assert.InRange((end - DateTime.Now).TotalSeconds, 25, 31);
                Assert.Contains("ButtonGameDone", table.Play.Do("show"));

                table.Send(new SM_DECLARED { seatId = 0 });
                Assert.Equal(RummyGamerState.DECLARED, table.State(0));
            }
        }

        [Fact]
        public void DropAndTimeoutLeaveTheSeatDroppedAndMyDropClearsMyHand()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S 4S"), Table.Group(1, "5H 6H"));
                // A timeout on seat 1 drops only that seat; the player's groups stay as dealt.
                table.Send(table.Turn(1), new SM_TIMED_OUT { seatId = 1, gameId = Table.GameId });
                Assert.Equal(RummyGamerState.DROPPED, table.State(1));
                Assert.Equal("0:2S 3S 4S | 1:5H 6H", table.Hand());

                table.Send(table.Turn(0), new SM_PLAYER_DROPPED { seatId = 0, gameId = Table.GameId });
                // Gives the client more frames after the player's own drop before the hand is
                // read.
                table.Play.Do("wait 0.5");

                Assert.Equal(RummyGamerState.DROPPED, table.State(0));
                // No groups are left, so Show joins nothing into an empty string.
                Assert.Equal("", table.Hand());
            }
        }

        [Fact]
        public void ResumeRestoresSeatStatesOpenDeckAndAnOngoingDeclaration()
        {
            using (var table = new Table())
            {
                table.Deal(Table.Group(0, "2S 3S 4S"));
                // A resume of hand 2 in the middle of a declaration, with three discarded cards
                // and states only for seats 0 and 1.
                table.Send(new SM_FULL_GAME_INFO
                {
                    gameId = Table.GameId, handId = 2, dealerSeat = 1, currentGamerSeat = 1, waitTime = Table.ServerTimeIn(20),
                    numberOfDecks = 1, jokerCard = Table.Cards("9D")[0], discardedCards = Table.Cards("4C 7H KS"),
                    declarationPhaseInProgress = true, canPickFromOpenDeck = true,
                    activeGamerStates = new[]
                    {
                        new ActiveGamerState { seatIndex = 0, rummyGamerState = RummyGamerState.WAITING_FOR_TURN, points = 0 },
                        new ActiveGamerState { seatIndex = 1, rummyGamerState = RummyGamerState.DECLARED, points = 12 }
                    }
                });

                // Because declarationPhaseInProgress is set, seat 0's stored WAITING_FOR_TURN
                // becomes DECLARATION.
                Assert.Equal(RummyGamerState.DECLARATION, table.State(0));
                Assert.Equal(RummyGamerState.DECLARED, table.State(1));
                Assert.Equal(12, table.Data.SeatsData[1].Data.GameData.Points.Data);
                // Seat 2 has no entry in activeGamerStates, so it waits for the next game.
                Assert.Equal(RummyGamerState.WAITING_FOR_NEXT_GAME, table.State(2));
                // The discards "4C 7H KS" come back in reverse order, last discarded first.
                Assert.Equal("KS 7H 4C", Table.Names(table.OpenDeck));
                // NewGame is false here, unlike a fresh SM_GAME_START.
                Assert.False(table.Started.NewGame);
            }
        }
    }
}
