/*
 * Checks the client's packet reading with frames built by the test server's Wire.
 * ReceivedPacketFieldTests puts one frame straight into a read buffer, runs it through
 * CollectingPacketService, and checks that the whole frame is consumed and the parsed fields match
 * what was sent. ReceivedFramingTests connects the client's socket wrapper to a loopback listener
 * and sends frames whole, joined or split, to show that packets are cut out by length however the
 * bytes arrive. Both take packets through Next, which throws after five seconds without one.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BranoVex.CardGame.Model;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Packets;
using Rummy.GameTable.Model;
using Xunit;

namespace Rummy.Tests.Network
{
    /// <summary>
    /// Rule: the SM packets the jobs wait for, framed as the server sends them, come out of the
    /// client's reading path with their fields.
    /// </summary>
    public class ReceivedPacketFieldTests
    {
        /// <summary>
        /// One Wire frames every sent packet the way the server does.
        /// </summary>
        readonly GameServer.Wire server = new GameServer.Wire();

        Packet ReadAsClient(Packet sent)
        {
            // A fresh factory and service for each read keep one test's packets out of another's
            // queue.
            PacketFactory factory = new PacketFactory();
            factory.Initialize();
            CollectingPacketService service = new CollectingPacketService(factory) { Connection = new Connection(factory) };
            ReadStateObject state = new ReadStateObject();
            byte[] frame = server.Frame(sent);
            // The frame is copied to the start of the read buffer and the limit is set to its
            // length, so parsing sees this frame and nothing after it.
            Array.Copy(frame, state.ReadBuffer.array(), frame.Length);
            state.ReadBuffer.limit(frame.Length);

            service.HandleReceivedPacket(state);

            // No bytes left means the reader took exactly what the server wrote; a field read with
            // another width would leave bytes behind or shift the later fields.
            Assert.False(state.ReadBuffer.hasRemaining());
            // HandleIncomingPacket put the parsed packet in Received; Next takes it or throws
            // after five seconds.
            return service.Next();
        }

        /// <summary>
        /// Builds a card from its id, suit and rank for the hand fixtures.
        /// </summary>
        static Card NewCard(short id, CardSuit suit, CardRank rank)
        {
            return new Card { id = id, suit = suit, rank = rank };
        }

        static Hand NewHand(params CardGroup[] groups)
        {
            return new Hand { cardGroups = groups };
        }

        [Fact]
        public void InitCarriesServerTimeAndVersionsPerSource()
        {
            SM_INIT init = (SM_INIT)ReadAsClient(new SM_INIT
            {
                serverTime = 1700000000123L,
                versions = new[]
                {
                    new ClientVersionHolder { clientSource = ClientSource.APPLE_STORE, minVersion = 3, latestVersion = 4 },
                    new ClientVersionHolder { clientSource = ClientSource.GOOGLE_PLAY, minVersion = 10, latestVersion = 12 }
                }
            });

            Assert.Equal(1700000000123L, init.serverTime);
            // The second holder is checked so that both the array's count and its order come
            // through.
            Assert.Equal(2, init.versions.Length);
            Assert.Equal(ClientSource.GOOGLE_PLAY, init.versions[1].clientSource);
            Assert.Equal(10, init.versions[1].minVersion);
            Assert.Equal(12, init.versions[1].latestVersion);
        }

        [Fact]
        public void TableInfoCarriesSeatsConfigAndTheFieldsAfterThem()
        {
            SM_TABLE_INFO table = (SM_TABLE_INFO)ReadAsClient(new SM_TABLE_INFO
            {
                id = 77,
                name = "Table \u00e9",
                seats = new[]
                {
                    new TableSeatPacketData { seatIndex = 0, displayName = "Me", playerInfo = new PublicPlayerInfo { uniqueId = 5, displayName = "Me", chips = 9000, isVip = true }, playerStats = new PlayerStatsPacket { gamesPlayed = 3, gamesWon = 1 }, facebookUserId = 0 },
                    new TableSeatPacketData { seatIndex = 2, displayName = "Bot", playerInfo = new PublicPlayerInfo { uniqueId = 6, displayName = "Bot", chips = 500 }, playerStats = new PlayerStatsPacket { gamesPlayed = 8 }, facebookUserId = 42 }
                },
                tableState = TableState.WAITING_FOR_PLAYERS,
                gameStartTimeMs = 123456789L,
                config = new RummyGameConfigPD { id = 1, maxUser = 4, pointRummyValue = 2, rakePercentage = 0.15f, turnTime = 30000, gameType = GameType.POOL_101 },
                jokersPerDeck = 2
            });

            Assert.Equal(77, table.id);
            // The name holds a non-ASCII character, which checks the string encoding both ways.
            Assert.Equal("Table \u00e9", table.name);
            // Seats 0 and 2 come back in order, with the gap kept.
            Assert.Equal(new byte[] { 0, 2 }, table.seats.Select(s => s.seatIndex));
            Assert.Equal(6, table.seats[1].playerInfo.uniqueId);
            Assert.Equal(500, table.seats[1].playerInfo.chips);
            Assert.True(table.seats[0].playerInfo.isVip);
            Assert.Equal(8, table.seats[1].playerStats.gamesPlayed);
            Assert.Equal(42, table.seats[1].facebookUserId);
            // Fields after the seats read right only if every seat was consumed exactly.
            Assert.Equal(TableState.WAITING_FOR_PLAYERS, table.tableState);
            Assert.Equal(123456789L, table.gameStartTimeMs);
            Assert.Equal(GameType.POOL_101, table.config.gameType);
            // The float rake is compared exactly, so it must come back unchanged.
            Assert.Equal(0.15f, table.config.rakePercentage);
            Assert.Equal(2, table.jokersPerDeck);
        }

        [Fact]
        public void GamerHandCarriesGroupsOfCardsAndTheSeat()
        {
            SM_GAMER_HAND gamerHand = (SM_GAMER_HAND)ReadAsClient(new SM_GAMER_HAND
            {
                hand = NewHand(
                    new CardGroup { groupId = 1, cards = new[] { NewCard(3, CardSuit.HEARTS, CardRank.ACE), NewCard(17, CardSuit.SPADES, CardRank.TWO) }, createdTimeMS = 11 },
                    new CardGroup { groupId = 4, cards = new[] { NewCard(52, CardSuit.JOKER, CardRank.JOKER) }, createdTimeMS = 22 }),
                seatId = 3
            });

            Assert.Equal(3, gamerHand.seatId);
            CardGroup[] groups = gamerHand.hand.cardGroups;
            // Groups keep their ids and order, and each card keeps its id, suit and rank.
            Assert.Equal(new byte[] { 1, 4 }, groups.Select(g => g.groupId));
            Assert.Equal(new short[] { 3, 17 }, groups[0].cards.Select(c => c.id));
            Assert.Equal(CardSuit.HEARTS, groups[0].cards[0].suit);
            Assert.Equal(CardRank.ACE, groups[0].cards[0].rank);
            // The card built with suit and rank JOKER must count as a printed joker.
            Assert.True(groups[1].cards[0].IsPrintedJoker);
            Assert.Equal(22, groups[1].createdTimeMS);
        }

        [Fact]
        public void GameResultCarriesEachPlayersHandPointsAndTheDisplayTime()
        {
            SM_SHOW_GAME_RESULT result = (SM_SHOW_GAME_RESULT)ReadAsClient(new SM_SHOW_GAME_RESULT
            {
                declaration = new[]
                {
                    new PlayerGameResult { seatId = 1, points = 0, winnings = 340, playerHand = NewHand(new CardGroup { groupId = 0, cards = new[] { NewCard(8, CardSuit.CLUBS, CardRank.KING) }, createdTimeMS = 1 }) },
                    new PlayerGameResult { seatId = 0, points = 45, winnings = -90, playerHand = NewHand() }
                },
                gameResultDisplayTime = 1700000009999L
            });

            // Declarations keep the order they were sent in, seat 1 before seat 0.
            Assert.Equal(new byte[] { 1, 0 }, result.declaration.Select(r => r.seatId));
            Assert.Equal(340, result.declaration[0].winnings);
            Assert.Equal(45, result.declaration[1].points);
            Assert.Equal(CardRank.KING, result.declaration[0].playerHand.cardGroups[0].cards[0].rank);
            // A hand with no groups reads back as an empty group array.
            Assert.Empty(result.declaration[1].playerHand.cardGroups);
            Assert.Equal(1700000009999L, result.gameResultDisplayTime);
        }
    }

    /// <summary>
    /// Rule: frames are cut out of the TCP stream by their length, however the reads fall.
    /// The client's socket wrapper reads them from a loopback server.
    /// </summary>
    public class ReceivedFramingTests : IDisposable
    {
        readonly GameServer.Wire server = new GameServer.Wire();
        /// <summary>
        /// Port 0 lets the system pick a free loopback port.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly CollectingPacketService service;
        readonly BranoVex.Network.Socket clientSocket;
        readonly System.Net.Sockets.Socket serverSide;

        public ReceivedFramingTests()
        {
            listener.Start();
            PacketFactory factory = new PacketFactory();
            factory.Initialize();
            service = new CollectingPacketService(factory) { Connection = new Connection(factory) };
            // The socket comes from the client's provider and hands what it reads to the
            // collecting service.
            clientSocket = new UnitySocketProvider(service).GetSocket();
            bool connected = false;
            clientSocket.Connect((IPEndPoint)listener.LocalEndpoint, result => connected = result);
            serverSide = listener.AcceptSocket();
            // NoDelay sends each Send at once instead of holding it to combine with the next.
            serverSide.NoDelay = true;
            // The connect callback must have reported success by the time the server side has
            // accepted.
            Assert.True(connected);
        }

        public void Dispose()
        {
            clientSocket.Close();
            serverSide.Close();
            listener.Stop();
        }

        static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        [Fact]
        public void TwoFramesInOneReadAreBothHandled()
        {
            // Both frames go out in one send, so one read can hold both, and both packets must
            // come out in order.
            serverSide.Send(Concat(server.Frame(new SM_CHIPS_UPDATED { chips = 1234 }), server.Frame(new SM_GAMER_DRAWN_CARD { seatId = 2, closedDeck = true })));

            Assert.Equal(1234, ((SM_CHIPS_UPDATED)service.Next()).chips);
            Assert.Equal(2, ((SM_GAMER_DRAWN_CARD)service.Next()).seatId);
        }

        [Theory]
        [InlineData(1)] // inside the length
        [InlineData(7)] // inside the fields
        public void AFrameSplitOverTwoReadsIsHandledWhenItsRestArrives(int splitAt)
        {
            byte[] first = server.Frame(new SM_CHIPS_UPDATED { chips = 1 });
            byte[] split = server.Frame(new SM_TURN_START { gameId = 99, currentPlayerSeat = 1, canPickFromOpenDeck = true, endTurnServerTime = 5000 });

            // The first frame is whole and the second is only its first splitAt bytes; the whole
            // frame must be handled while the part waits.
            serverSide.Send(Concat(first, split.Take(splitAt).ToArray()));
            Assert.Equal(1, ((SM_CHIPS_UPDATED)service.Next()).chips);
            // After 200 ms nothing more has been collected, so the partial frame was held back and
            // not parsed early.
            Thread.Sleep(200);
            Assert.Empty(service.Received);
            // The rest completes the frame, and the packet must come out with its fields.
            serverSide.Send(split.Skip(splitAt).ToArray());

            SM_TURN_START turn = (SM_TURN_START)service.Next();
            Assert.Equal(99, turn.gameId);
            Assert.Equal(5000, turn.endTurnServerTime);
        }
    }
}
