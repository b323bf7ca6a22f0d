using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;
using BranoVex.Network.Packets;
using BranoVex.State;
using Calleza.Packets;
using GameServer;
using Rummy.GameState.Event;
using Rummy.GameState.Model;
using Rummy.GameTable.Event;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.GameTable.Model;
using Rummy.Tests.Jobs;

namespace Rummy.Tests.GameTable
{
    /// <summary>
    /// The real start, logged in as guest, then seated at a table that the test plays the server
    /// for: SM packets framed as the server stand-in frames them go into the client's own packet
    /// reading path, and the frame loop hands them to the [PacketListener] methods. The server
    /// stand-in knows of no table, so it only logs the CM packets the client sends.
    /// Seat 0 is the player's, seats 1 and 2 are others, seat 3 is empty.
    /// </summary>
    public sealed class Table : IDisposable
    {
        public const long GameId = 77;
        public readonly Play Play = new Play();
        public TableData Data;
        public EventGameStarted Started;
        public ICard[] OpenDeck;
        public readonly List<EventDrawnCardFromOpenDeck> OpenDraws = new List<EventDrawnCardFromOpenDeck>();
        public readonly List<EventPlayerTurn> Turns = new List<EventPlayerTurn>();

        public Table()
        {
            Play.LoginAsGuest();
            Get<GlobalEventDispatcher>().AddListener(this);
            long me = Play.Player("Id").GetInt64();
            Send(new SM_GAME_STATE { gameState = Wire.Ordinal(EnumGameState.TABLE) },
                new SM_TABLE_INFO
                {
                    id = 7, name = "test", tableState = TableState.WAITING_FOR_PLAYERS,
                    seats = new[] { Seat(0, me, "Me"), Seat(1, me + 1, "West"), Seat(2, me + 2, "North") },
                    config = new RummyGameConfigPD { id = 1, maxUser = 4, turnTime = 30000, declarationPhaseTime = 30000, gameStartTime = 10000 },
                    jokersPerDeck = 2, currencyType = Wire.Ordinal(CurrencyType.CHIPS)
                });
            Play.Game.Wait(0.5f);
        }

        static TableSeatPacketData Seat(byte index, long id, string name)
        {
            return new TableSeatPacketData
            {
                seatIndex = index, displayName = name, playerStats = new PlayerStatsPacket(),
                playerInfo = new PublicPlayerInfo { uniqueId = id, displayName = name, level = 1 }
            };
        }

        public T Get<T>()
        {
            return Play.Get<T>();
        }

        public void Send(params Packet[] packets)
        {
            Play.Send(packets);
        }

        /// <summary>A hand dealt to the given seats, with the open card, the joker, and my groups.</summary>
        public void Deal(byte[] seats, string openCard, params CardGroup[] myGroups)
        {
            Send(new SM_GAME_START
                {
                    gameId = GameId, handId = 1, delearSeatId = 2, gamersSeat = seats, openCard = Cards(openCard)[0],
                    jokerCard = Cards("9D")[0], numberOfDecks = 1
                },
                new SM_GAMER_HAND { seatId = 0, hand = new Hand { cardGroups = myGroups } });
        }

        public void Deal(params CardGroup[] myGroups)
        {
            Deal(new byte[] { 0, 1, 2 }, "4C", myGroups);
        }

        public SM_TURN_START Turn(byte seat, bool canPickFromOpenDeck = true)
        {
            return new SM_TURN_START { gameId = GameId, currentPlayerSeat = seat, canPickFromOpenDeck = canPickFromOpenDeck, endTurnServerTime = ServerTimeIn(60) };
        }

        public RummyGamerState State(int seat)
        {
            return Data.SeatsData[seat].Data.GameData.State.Data;
        }

        /// <summary>My hand as the hand service holds it: "id:cards | id:cards".</summary>
        public string Hand()
        {
            return Show(Get<ServiceGameTableHand>().GetCardGroups());
        }

        public ICard Card(string name)
        {
            return Get<ServiceGameTableHand>().GetCardGroups().SelectMany(g => g.cards).Single(c => Name(c) == name);
        }

        public static long ServerTimeIn(int seconds)
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + seconds * 1000L;
        }

        // ---- cards written as A 2..10 J Q K with S H C D, and * for a printed joker ----

        static short lastId;
        static readonly string[] RankNames = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
        const string SuitNames = "SHCD";

        public static Card[] Cards(string names)
        {
            return names.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(name => name == "*"
                ? new Card { id = ++lastId, suit = CardSuit.JOKER, rank = CardRank.JOKER }
                : new Card
                {
                    id = ++lastId, suit = (CardSuit)SuitNames.IndexOf(name[name.Length - 1]),
                    rank = (CardRank)Array.IndexOf(RankNames, name.Substring(0, name.Length - 1))
                }).ToArray();
        }

        public static CardGroup Group(byte id, string names)
        {
            return new CardGroup { groupId = id, cards = Cards(names) };
        }

        public static string Name(ICard card)
        {
            return card.Suit == CardSuit.JOKER ? "*" : RankNames[(int)card.Rank] + SuitNames[(int)card.Suit];
        }

        public static string Names(IEnumerable<ICard> cards)
        {
            return cards == null ? null : string.Join(" ", cards.Select(Name));
        }

        public static string Show(IEnumerable<CardGroup> groups)
        {
            return string.Join(" | ", groups.Select(g => g.groupId + ":" + Names(g.cards)));
        }

        // ---- what the client broadcast ----

        [EventListener]
        private void OnJoined(EventTableJoined joined)
        {
            Data = joined.TableData;
        }

        [EventListener]
        private void OnStarted(EventGameStarted started)
        {
            Started = started;
        }

        [EventListener]
        private void OnOpenDeck(EventOpenDeckUpdated updated)
        {
            OpenDeck = updated.OpenDeck.ToArray();
        }

        [EventListener]
        private void OnOpenDraw(EventDrawnCardFromOpenDeck drawn)
        {
            OpenDraws.Add(drawn);
        }

        [EventListener]
        private void OnTurn(EventPlayerTurn turn)
        {
            Turns.Add(turn);
        }

        public void Dispose()
        {
            Play.Dispose();
        }
    }
}
