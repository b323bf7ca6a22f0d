// Stand-in for the game's server: a rummy table. Seats for human players and for computer-played
// members of the population, a countdown, a shuffled deck dealt 13 cards a player with an open
// card and a joker, turns in seat order with turn times, draws, discards, drops, declarations
// and the result computed from the hands. Points tables pay points times the point value; pool
// tables charge an entry fee and pay the pool to the last player under 101 or 201 points.
using System;
using System.Collections.Generic;
using System.Linq;
using BranoVex.CardGame.Model;
using BranoVex.Network.Packets;
using BranoVex.State;
using Calleza.Packets;
using Rummy.GameState.Model;
using Rummy.GameTable.Model;
using Rummy.Lobby;

namespace GameServer
{
    class Seat
    {
        public readonly byte Index;
        public readonly PlayerRecord Player;
        public List<List<Card>> Groups = new List<List<Card>>();
        public RummyGamerState State = RummyGamerState.WAITING_FOR_NEXT_GAME;
        public bool InHand;
        public bool Drew;
        public bool Left;
        /// <summary>Its turn ran out in this hand: the seat is removed when the hand ends.</summary>
        public bool TimedOut;
        /// <summary>Eliminated from the running pool.</summary>
        public bool Out;
        public int Points;
        public int PoolScore;
        /// <summary>When this seat's last turn ended or ends (server ms).</summary>
        public long TurnEnd;

        public Seat(byte index, PlayerRecord player)
        {
            Index = index;
            Player = player;
        }

        public IEnumerable<Card> Cards
        {
            get { return Groups.SelectMany(g => g); }
        }

        /// <summary>Still playing the hand: dealt in, not dropped, not gone.</summary>
        public bool Active
        {
            get { return InHand && !Left && State != RummyGamerState.DROPPED; }
        }
    }

    class Table
    {
        const int JokersPerDeck = 2;
        const float Rake = 0.1f;
        static long lastGameId = Server.NowMs / 1000;

        readonly Server server;
        public readonly long Id;
        public readonly GameType Type;
        readonly Seat[] seats = new Seat[4];
        TableState state = TableState.WAITING_FOR_PLAYERS;
        long startAt;
        bool closed;
        /// <summary>Set by the `finish` command: the next computer seat to move finishes.</summary>
        public bool ComputerFinishes;
        /// <summary>Moves on with every turn and phase, so a step scheduled for an older one lapses.</summary>
        int epoch;

        List<Seat> hand = new List<Seat>();
        bool inHand;
        long gameId;
        long handId;
        int dealer = -1;
        int decks;
        List<Card> closedDeck = new List<Card>();
        List<Card> openDeck = new List<Card>();
        Card joker;
        CardRank wild;
        Seat current;
        long turnEnd;
        bool drawn;
        bool declaring;
        Seat declarer;
        long declarationEnd;
        bool poolRunning;
        long poolPrize;

        Table(Server server, long id, GameType type)
        {
            this.server = server;
            Id = id;
            Type = type;
        }

        Settings Settings
        {
            get { return server.Settings; }
        }

        bool IsPool
        {
            get { return Type != GameType.POINT; }
        }

        int TurnMs
        {
            get { return Settings.TurnSeconds * 1000; }
        }

        int DeclarationMs
        {
            get { return Settings.DeclareSeconds * 1000; }
        }

        int CountdownMs
        {
            get { return Settings.CountdownSeconds * 1000; }
        }

        string Name
        {
            get { return (Type == GameType.POINT ? "Points Rummy" : Type == GameType.POOL_101 ? "Pool 101" : "Pool 201") + " #" + Id; }
        }

        IEnumerable<Seat> Seated
        {
            get { return seats.Where(s => s != null); }
        }

        Seat FreeSeat()
        {
            for (byte i = 0; i < seats.Length; i++)
            {
                if (seats[i] == null)
                {
                    return new Seat(i, null);
                }
            }
            return null;
        }

        public Seat SeatOf(PlayerRecord player)
        {
            return Seated.FirstOrDefault(s => s.Player == player);
        }

        static int MinChips(Settings settings, GameType type)
        {
            return type == GameType.POINT ? settings.MinPoints : type == GameType.POOL_101 ? settings.MinPool101 : settings.MinPool201;
        }

        static bool Enabled(Settings settings, GameType type)
        {
            return type == GameType.POINT ? settings.PointsOn : type == GameType.POOL_101 ? settings.Pool101On : settings.Pool201On;
        }

        // ---------------------------------------------------------------- joining

        /// <summary>CM_MATCH_INTO_GAME: a table of that type still waiting for a game, or a new one.</summary>
        public static void Match(Server server, Session session, GameType type)
        {
            PlayerRecord player = session.Player;
            // The client has opened the table view on asking: a refusal also tells where the player is.
            if (!Enabled(server.Settings, type))
            {
                session.Send(new SM_JOIN_GAME_FAILED { reason = JoinGameFailReason.DISABLED_GAME_TYPE });
                server.Later(1000, () => session.Send(new SM_GAME_STATE { gameState = Wire.Ordinal(EnumGameState.LOBBY) }));
            }
            else if (server.TableOf(player) != null)
            {
                session.Send(new SM_JOIN_GAME_FAILED { reason = JoinGameFailReason.ALREADY_IN_ROOM });
                server.TableOf(player).Resume(player);
            }
            else if (player.Chips < MinChips(server.Settings, type))
            {
                session.Send(new SM_INSUFFICIENT_BAL());
            }
            else
            {
                Table table = server.Tables.FirstOrDefault(t => t.Type == type && t.state != TableState.PLAYING_GAME && t.FreeSeat() != null)
                    ?? Create(server, type, server.NewTableId());
                table.Sit(player);
            }
        }

        static Table Create(Server server, GameType type, long id)
        {
            var table = new Table(server, id, type);
            server.Tables.Add(table);
            Server.Log("table " + table.Name + " opened");
            return table;
        }

        void Sit(PlayerRecord player)
        {
            var seat = new Seat(FreeSeat().Index, player);
            seats[seat.Index] = seat;
            Server.Log("table " + Id + ": " + player.Name + " sits at seat " + seat.Index);
            Session session = server.SessionOf(player);
            if (!player.Computer && session != null)
            {
                session.Send(new SM_GAME_STATE { gameState = Wire.Ordinal(EnumGameState.TABLE) });
                session.Send(TableInfo());
                session.Send(UpdateInfo());
            }
            Broadcast(new SM_NEW_TABLE_SEAT { tableSeat = SeatPacket(seat) }, seat);
            if (state == TableState.WAITING_FOR_PLAYERS)
            {
                if (Seated.Count() >= 2)
                {
                    StartCountdown();
                }
                else
                {
                    server.Later(1500, AddComputer);
                }
            }
        }

        /// <summary>A free member of the population takes a seat, until three are seated.</summary>
        void AddComputer()
        {
            if (closed || state == TableState.PLAYING_GAME || Seated.Count() >= 3)
            {
                return;
            }
            PlayerRecord member = server.Store.Population.Where(p => server.TableOf(p) == null)
                .OrderByDescending(p => p.Online).ThenBy(p => server.Random.Next()).FirstOrDefault();
            if (member != null)
            {
                SitComputer(member);
            }
        }

        void SitComputer(PlayerRecord member)
        {
            if (!member.Online)
            {
                member.Online = true;
                server.TellFriends(member);
            }
            Sit(member);
        }

        void StartCountdown()
        {
            epoch++;
            state = TableState.STARTING_GAME;
            startAt = Server.NowMs + CountdownMs;
            Broadcast(UpdateInfo());
            Broadcast(new SM_GAME_START_COUNTDOWN { time = CountdownMs });
            if (Seated.Count() < 3)
            {
                server.Later(2000, AddComputer);
            }
            After(CountdownMs, Deal);
        }

        // ---------------------------------------------------------------- dealing and turns

        void Deal()
        {
            if (!Seated.Any(s => !s.Player.Computer && server.SessionOf(s.Player) != null))
            {
                Close();
                return;
            }
            if (IsPool && !poolRunning)
            {
                StartPool();
            }
            var players = Seated.Where(s => !s.Out).ToList();
            if (players.Count < 2)
            {
                state = TableState.WAITING_FOR_PLAYERS;
                Broadcast(UpdateInfo());
                server.Later(1500, AddComputer);
                return;
            }
            if (!IsPool)
            {
                gameId = ++lastGameId;
                handId = 0;
            }
            handId++;
            hand = players;
            decks = players.Count > 2 ? 2 : 1;
            List<Card> deck = Rules.ShuffledDeck(decks, JokersPerDeck, server.Random);
            foreach (var seat in hand)
            {
                seat.InHand = true;
                seat.Drew = false;
                seat.Points = 0;
                seat.State = RummyGamerState.WAITING_FOR_TURN;
                seat.Groups = Rules.GroupBySuit(Take(deck, 13));
            }
            openDeck = Take(deck, 1);
            joker = Take(deck, 1)[0];
            wild = Rules.WildRank(joker);
            closedDeck = deck;
            dealer = NextActive(dealer).Index;
            current = null;
            declarer = null;
            declaring = false;
            inHand = true;
            state = TableState.PLAYING_GAME;
            Server.Log("table " + Id + ": game " + gameId + " hand " + handId + " dealt to seats " + string.Join(",", hand.Select(s => s.Index)) + ", open " + openDeck[0] + ", joker " + joker);
            Broadcast(UpdateInfo());
            Broadcast(new SM_GAME_START
            {
                gameId = gameId, handId = handId, delearSeatId = (byte)dealer, gamersSeat = hand.Select(s => s.Index).ToArray(),
                openCard = openDeck[0], jokerCard = joker, numberOfDecks = (byte)decks, poolValue = poolPrize
            });
            foreach (var seat in hand)
            {
                SendTo(seat, new SM_GAMER_HAND { hand = HandPacket(seat), seatId = seat.Index });
            }
            After(4000, () => StartTurn(NextActive(dealer)));
        }

        /// <summary>A pool begins: every seated player pays the entry fee into the prize.</summary>
        void StartPool()
        {
            gameId = ++lastGameId;
            handId = 0;
            poolRunning = true;
            int entry = MinChips(Settings, Type);
            foreach (var seat in Seated)
            {
                seat.Out = false;
                seat.PoolScore = 0;
                seat.Player.AddChips(-Math.Min(entry, seat.Player.Chips));
                SendTo(seat, new SM_CHIPS_UPDATED { chips = seat.Player.Chips });
            }
            poolPrize = (long)(entry * Seated.Count() * (1 - Rake));
        }

        static List<Card> Take(List<Card> deck, int count)
        {
            var taken = deck.Skip(deck.Count - count).ToList();
            deck.RemoveRange(deck.Count - count, count);
            return taken;
        }

        /// <summary>The next seat of the hand after the given seat index that still plays.</summary>
        Seat NextActive(int after)
        {
            return hand.Where(s => s.Active).OrderBy(s => (s.Index - after - 1 + 8) % 4).FirstOrDefault();
        }

        bool CanPickOpen
        {
            get { return openDeck.Count > 0 && !Rules.IsJoker(openDeck[openDeck.Count - 1], wild); }
        }

        void StartTurn(Seat seat)
        {
            // The client drops the connection when its previous turn's end + 3 s passes while the
            // turn is its own again (ServicePlayerTurn): a player's next turn waits until then.
            long wait = seat.TurnEnd + 3500 - Server.NowMs;
            if (!seat.Player.Computer && wait > 0)
            {
                After((int)wait, () => StartTurn(seat.Active ? seat : NextActive(seat.Index)));
                return;
            }
            epoch++;
            if (current != null && current != seat && current.State == RummyGamerState.ACTIVE_TURN)
            {
                current.State = RummyGamerState.WAITING_FOR_TURN;
            }
            current = seat;
            drawn = false;
            seat.State = RummyGamerState.ACTIVE_TURN;
            turnEnd = seat.TurnEnd = Server.NowMs + TurnMs;
            Broadcast(new SM_TURN_START { gameId = gameId, currentPlayerSeat = seat.Index, canPickFromOpenDeck = CanPickOpen, endTurnServerTime = turnEnd });
            if (seat.Player.Computer)
            {
                After(1500 + server.Random.Next(1000), () => ComputerTurn(seat));
            }
            else
            {
                After(TurnMs, () => Drop(seat, true));
            }
        }

        void NextTurn()
        {
            var active = hand.Where(s => s.Active).ToList();
            if (active.Count <= 1)
            {
                ShowResult(active.FirstOrDefault());
            }
            else
            {
                StartTurn(NextActive(current.Index));
            }
        }

        /// <summary>
        /// A computer seat drops a poor first hand now and then, takes the open card when it
        /// lowers its deadwood, discards the card that leaves the least, and declares at none.
        /// </summary>
        void ComputerTurn(Seat seat)
        {
            var cards = seat.Cards.ToList();
            int deadwood = Rules.Deadwood(cards, wild);
            if (!seat.Drew && deadwood > 60 && !ComputerFinishes && Settings.ComputersDrop && server.Random.Next(4) == 0)
            {
                Drop(seat, false);
                return;
            }
            bool takeOpen = false;
            if (CanPickOpen)
            {
                Card top = openDeck[openDeck.Count - 1];
                int after;
                Card discard = Rules.BestDiscard(cards.Concat(new[] { top }).ToList(), wild, out after);
                takeOpen = discard != top && after < deadwood;
            }
            Draw(seat, !takeOpen);
            After(1000 + server.Random.Next(800), () =>
            {
                int left;
                Card discard = Rules.BestDiscard(seat.Cards.ToList(), wild, out left);
                if ((left == 0 && Settings.ComputersDrop) || ComputerFinishes)
                {
                    ComputerFinishes = false;
                    FirstDeclare(seat, discard);
                }
                else
                {
                    Discard(seat, discard);
                }
            });
        }

        // ---------------------------------------------------------------- the client's moves

        public void Handle(PlayerRecord player, Packet packet)
        {
            Seat seat = SeatOf(player);
            switch (packet)
            {
                case CM_CARD_DRAWN draw when IsTurnOf(seat, draw.gameId) && !drawn:
                    if (draw.isClosedDeck || CanPickOpen)
                    {
                        Draw(seat, draw.isClosedDeck);
                    }
                    else
                    {
                        SendTo(seat, new SM_CARD_DRAW_NOT_ALLOWED());
                    }
                    break;
                case CM_CARD_DISCARDED discard when IsTurnOf(seat, discard.gameId) && drawn && Held(seat, discard.card) != null:
                    Discard(seat, Held(seat, discard.card));
                    break;
                case CM_FIRST_DECLARE finish when IsTurnOf(seat, finish.gameId) && drawn && Held(seat, finish.discardedCard) != null:
                    FirstDeclare(seat, Held(seat, finish.discardedCard));
                    break;
                case CM_DECLARED declared when inHand && declaring && declared.gameId == gameId:
                    Declared(seat);
                    break;
                case CM_DROP drop when inHand && !declaring && drop.gameId == gameId && seat.Active && !(seat == current && drawn):
                    Drop(seat, false);
                    break;
                case CM_CHANGED_GROUP regroup:
                    Regroup(seat, regroup.cardGroups);
                    break;
                case CM_LEAVE_TABLE _:
                    Leave(seat);
                    break;
                case CM_SEND_PUBLIC_CHAT_MESSAGE chat:
                    Broadcast(new SM_PUBLIC_CHAT_MESSAGE { seatId = seat.Index, message = chat.message });
                    break;
                case CM_INVITE_TO_TABLE invite:
                    InviteFriends(seat, invite.gameRequests);
                    break;
                default:
                    Server.Log("table " + Id + ": " + packet.GetType().Name + " from seat " + seat.Index + " does not apply now, ignored");
                    break;
            }
        }

        bool IsTurnOf(Seat seat, long packetGameId)
        {
            return inHand && !declaring && current == seat && packetGameId == gameId;
        }

        static Card Held(Seat seat, Card card)
        {
            return seat.Cards.FirstOrDefault(c => c.id == card.id);
        }

        static void Remove(Seat seat, Card card)
        {
            foreach (var group in seat.Groups)
            {
                group.RemoveAll(c => c.id == card.id);
            }
            seat.Groups.RemoveAll(g => g.Count == 0);
        }

        void Draw(Seat seat, bool fromClosedDeck)
        {
            if (fromClosedDeck && closedDeck.Count == 0)
            {
                // The open deck but its top card is shuffled into a new closed deck.
                closedDeck = openDeck.Take(openDeck.Count - 1).ToList();
                openDeck.RemoveRange(0, closedDeck.Count);
                Rules.Shuffle(closedDeck, server.Random);
            }
            Card card = Take(fromClosedDeck ? closedDeck : openDeck, 1)[0];
            if (seat.Groups.Count < Rules.MaxGroups)
            {
                seat.Groups.Add(new List<Card> { card });
            }
            else
            {
                seat.Groups[seat.Groups.Count - 1].Add(card);
            }
            drawn = true;
            seat.Drew = true;
            Broadcast(new SM_GAMER_DRAWN_CARD { seatId = seat.Index, closedDeck = fromClosedDeck });
            SendTo(seat, new SM_SEND_MY_DRAWN_CARD
            {
                gameId = gameId,
                card = new GroupedCard { groupId = (byte)seat.Groups.FindIndex(g => g.Contains(card)), card = card }
            });
        }

        void Discard(Seat seat, Card card)
        {
            Remove(seat, card);
            openDeck.Add(card);
            Broadcast(new SM_CARD_DISCARDED { discardedCard = card, seatId = seat.Index, finishDeck = false });
            NextTurn();
        }

        /// <summary>
        /// The client's own grouping of its cards. Cards the server does not hold are left out;
        /// held cards the client left out stay in a group of their own.
        /// </summary>
        void Regroup(Seat seat, CardGroup[] groups)
        {
            var held = seat.Cards.ToList();
            var regrouped = groups.Select(g => g.cards.Select(c => held.FirstOrDefault(h => h.id == c.id)).Where(c => c != null).Distinct().ToList())
                .Where(g => g.Count > 0).ToList();
            var missing = held.Where(h => !regrouped.Any(g => g.Contains(h))).ToList();
            if (missing.Count > 0)
            {
                regrouped.Add(missing);
            }
            seat.Groups = regrouped;
        }

        void FirstDeclare(Seat seat, Card card)
        {
            Remove(seat, card);
            Broadcast(new SM_CARD_DISCARDED { discardedCard = card, seatId = seat.Index, finishDeck = true });
            epoch++;
            declaring = true;
            declarer = seat;
            seat.State = RummyGamerState.DECLARED;
            if (seat.Player.Computer)
            {
                seat.Groups = Rules.Arrange(seat.Cards.ToList(), wild);
            }
            declarationEnd = Server.NowMs + DeclarationMs;
            var others = hand.Where(s => s.Active && s != seat).ToList();
            foreach (var other in others)
            {
                other.State = RummyGamerState.DECLARATION;
            }
            Server.Log("table " + Id + ": " + seat.Player.Name + " declares");
            Broadcast(new SM_DECLARATION_PHASE { seatId = seat.Index, endDeclarationPhaseServerTime = declarationEnd });
            int delay = 1500;
            foreach (var computer in others.Where(s => s.Player.Computer))
            {
                After(delay, () => Declared(computer));
                delay += 800;
            }
            After(DeclarationMs, () =>
            {
                foreach (var late in others)
                {
                    Declared(late);
                }
            });
            if (others.Count == 0)
            {
                ShowResult(null);
            }
        }

        void Declared(Seat seat)
        {
            if (seat.State != RummyGamerState.DECLARATION)
            {
                return;
            }
            if (seat.Player.Computer)
            {
                seat.Groups = Rules.Arrange(seat.Cards.ToList(), wild);
            }
            seat.State = RummyGamerState.DECLARED;
            Broadcast(new SM_DECLARED { seatId = seat.Index });
            if (!hand.Any(s => s.Active && s.State == RummyGamerState.DECLARATION))
            {
                ShowResult(null);
            }
        }

        /// <summary>A drop (or a turn timing out) costs 20 before drawing and 40 after; 25 and 50 in Pool 201.</summary>
        void Drop(Seat seat, bool timedOut)
        {
            bool pool201 = Type == GameType.POOL_201;
            seat.Points = seat.Drew ? (pool201 ? 50 : 40) : (pool201 ? 25 : 20);
            seat.State = RummyGamerState.DROPPED;
            seat.TimedOut = timedOut;
            Server.Log("table " + Id + ": " + seat.Player.Name + (timedOut ? " timed out" : " drops"));
            Broadcast(timedOut ? new SM_TIMED_OUT { gameId = gameId, seatId = seat.Index } : new SM_PLAYER_DROPPED { seatId = seat.Index, gameId = gameId });
            if (seat == current)
            {
                NextTurn();
            }
            else if (hand.Count(s => s.Active) <= 1)
            {
                ShowResult(hand.FirstOrDefault(s => s.Active));
            }
        }

        // ---------------------------------------------------------------- the result

        /// <summary>
        /// Hand points from each seat's groups (a wrong declaration counts 80); the winner is the
        /// last player standing, or a valid declarer, or else the fewest points. Winner first.
        /// </summary>
        void ShowResult(Seat lastStanding)
        {
            epoch++;
            inHand = false;
            declaring = false;
            foreach (var seat in hand.Where(s => s.State != RummyGamerState.DROPPED))
            {
                if (seat.Player.Computer)
                {
                    seat.Groups = Rules.Arrange(seat.Cards.ToList(), wild);
                }
                seat.Points = Rules.HandPoints(seat.Groups, wild);
                if (seat == declarer && seat.Points > 0)
                {
                    seat.Points = Rules.MaxPoints;
                }
            }
            Seat winner = lastStanding
                ?? (declarer != null && declarer.Points == 0 ? declarer : null)
                ?? hand.Where(s => s.State != RummyGamerState.DROPPED && s != declarer && !s.Left).OrderBy(s => s.Points).FirstOrDefault()
                ?? declarer;
            winner.Points = 0;

            var winnings = hand.ToDictionary(s => s, s => 0L);
            if (!IsPool)
            {
                foreach (var loser in hand.Where(s => s != winner))
                {
                    long pay = Math.Min(loser.Points * (long)Settings.PointValue, loser.Player.Chips);
                    loser.Player.AddChips(-pay);
                    winnings[loser] = -pay;
                    winnings[winner] += pay;
                }
                winnings[winner] = (long)(winnings[winner] * (1 - Rake));
                winner.Player.AddChips(winnings[winner]);
            }
            else
            {
                int limit = Type == GameType.POOL_101 ? 101 : 201;
                foreach (var seat in hand)
                {
                    seat.PoolScore += seat.Points;
                    seat.Out = seat.Left || seat.PoolScore >= limit;
                }
                var standing = hand.Where(s => !s.Out).ToList();
                if (standing.Count <= 1)
                {
                    Seat poolWinner = standing.FirstOrDefault() ?? winner;
                    winnings[poolWinner] = poolPrize;
                    poolWinner.Player.AddChips(poolPrize);
                    poolRunning = false;
                    Server.Log("table " + Id + ": " + poolWinner.Player.Name + " wins the pool of " + poolPrize);
                }
            }

            long displayUntil = Server.NowMs + Settings.ResultSeconds * 1000;
            var order = new[] { winner }.Concat(hand.Where(s => s != winner).OrderBy(s => s.Points)).ToList();
            Server.Log("table " + Id + ": result " + string.Join(", ", order.Select(s => s.Player.Name + " " + s.Points + " pts " + winnings[s])));
            Broadcast(new SM_SHOW_GAME_RESULT
            {
                declaration = order.Select(s => new PlayerGameResult { seatId = s.Index, playerHand = HandPacket(s), points = s.Points, winnings = winnings[s] }).ToArray(),
                gameResultDisplayTime = displayUntil
            });
            foreach (var seat in hand)
            {
                Record(seat, seat == winner, winnings[seat], order.Where(s => s != winner).Sum(s => s.Points));
                Session session = server.SessionOf(seat.Player);
                if (session != null && !seat.Left)
                {
                    session.SendChipsAndStats();
                }
            }
            server.Store.Save();
            After(Settings.ResultSeconds * 1000, NextGame);
        }

        void Record(Seat seat, bool won, long winnings, int pointsOfLosers)
        {
            PlayerRecord player = seat.Player;
            player.GamesPlayed++;
            player.GainExp(won ? 150 : 50, server.Store.Levels);
            if (won)
            {
                player.GamesWon++;
                player.PointsWon += pointsOfLosers;
            }
            else
            {
                player.PointsLost += seat.Points;
            }
            if (seat.State == RummyGamerState.DROPPED)
            {
                player.Dropped++;
            }
            if (winnings > 0)
            {
                player.HighestChipsWon = Math.Max(player.HighestChipsWon, winnings);
                foreach (var period in Store.Periods(Server.NowMs))
                {
                    player.Won[period] = (player.Won.TryGetValue(period, out long won2) ? won2 : 0) + winnings;
                }
            }
        }

        /// <summary>Players who went away or timed out are let go; with no human left the table closes.</summary>
        void NextGame()
        {
            foreach (var seat in Seated.Where(s => !s.Player.Computer && server.SessionOf(s.Player) == null).ToList())
            {
                RemoveSeat(seat);
            }
            foreach (var seat in Seated.Where(s => s.TimedOut).ToList())
            {
                RemoveSeat(seat);
                Session session = server.SessionOf(seat.Player);
                session.Send(new SM_REMOVED_FROM_TABLE_TIMEDOUT { tableId = Id });
                session.Send(new SM_GAME_STATE { gameState = Wire.Ordinal(EnumGameState.LOBBY) });
            }
            if (!Seated.Any(s => !s.Player.Computer))
            {
                Close();
                return;
            }
            foreach (var seat in Seated)
            {
                seat.InHand = false;
                seat.State = RummyGamerState.WAITING_FOR_NEXT_GAME;
            }
            StartCountdown();
        }

        // ---------------------------------------------------------------- leaving

        void Leave(Seat seat)
        {
            if (inHand && seat.Active)
            {
                if (declaring)
                {
                    Declared(seat);
                }
                else
                {
                    Drop(seat, false);
                }
            }
            RemoveSeat(seat);
            Session session = server.SessionOf(seat.Player);
            if (session != null)
            {
                session.Send(new SM_GAME_STATE { gameState = Wire.Ordinal(EnumGameState.LOBBY) });
            }
            if (!Seated.Any(s => !s.Player.Computer))
            {
                Close();
            }
        }

        void RemoveSeat(Seat seat)
        {
            seat.Left = true;
            seats[seat.Index] = null;
            Server.Log("table " + Id + ": " + seat.Player.Name + " leaves seat " + seat.Index);
            Broadcast(new SM_REMOVE_TABLE_SEAT { seatIndex = seat.Index });
        }

        void Close()
        {
            if (!closed)
            {
                closed = true;
                epoch++;
                server.Tables.Remove(this);
                Server.Log("table " + Name + " closed");
            }
        }

        /// <summary>After a reconnection: the table, and the running hand or the countdown.</summary>
        public void Resume(PlayerRecord player)
        {
            Seat seat = SeatOf(player);
            Session session = server.SessionOf(player);
            session.Send(new SM_GAME_STATE { gameState = Wire.Ordinal(EnumGameState.TABLE) });
            session.Send(TableInfo());
            if (inHand)
            {
                session.Send(new SM_FULL_GAME_INFO
                {
                    gameId = gameId, handId = handId, dealerSeat = (byte)dealer,
                    activeGamerStates = hand.Where(s => !s.Left).Select(s => new ActiveGamerState { seatIndex = s.Index, rummyGamerState = s.State, points = IsPool ? s.PoolScore : s.Points }).ToArray(),
                    currentGamerSeat = current == null ? (byte)dealer : current.Index,
                    waitTime = declaring ? declarationEnd : turnEnd,
                    numberOfDecks = (byte)decks, jokerCard = joker, discardedCards = openDeck.ToArray(),
                    declarationPhaseInProgress = declaring, poolValue = poolPrize, canPickFromOpenDeck = CanPickOpen
                });
                if (seat.Active)
                {
                    session.Send(new SM_GAMER_HAND { hand = HandPacket(seat), seatId = seat.Index });
                }
            }
            else
            {
                session.Send(UpdateInfo());
                if (state == TableState.STARTING_GAME)
                {
                    session.Send(new SM_GAME_START_COUNTDOWN { time = Math.Max(0, startAt - Server.NowMs) });
                }
            }
        }

        // ---------------------------------------------------------------- invitations

        static long HostedTableId(PlayerRecord member)
        {
            return 900000 + member.Id;
        }

        /// <summary>Table invitations waiting for a player: from online friends of the population who host a table.</summary>
        public static IEnumerable<GameRequest> InvitationsFor(Server server, PlayerRecord player)
        {
            return player.Friends.Select(server.Store.ById)
                .Where(f => f != null && f.Computer && f.Online && f.Hosting)
                .Select(f => new GameRequest { tableId = HostedTableId(f), friendId = f.Id });
        }

        /// <summary>A member of the population starts hosting and invites its online human friends.</summary>
        public static void Host(Server server, PlayerRecord member)
        {
            if (!member.Online)
            {
                member.Online = true;
                server.TellFriends(member);
            }
            member.Hosting = true;
            foreach (var friendId in member.Friends)
            {
                PlayerRecord friend = server.Store.ById(friendId);
                Session session = friend == null ? null : server.SessionOf(friend);
                if (session != null)
                {
                    session.Send(new SM_INVITED_TO_TABLE { gameRequest = new GameRequest { tableId = HostedTableId(member), friendId = member.Id } });
                }
            }
        }

        public static void AnswerInvitation(Server server, Session session, GameRequest request, bool accepted)
        {
            if (!accepted)
            {
                return;
            }
            PlayerRecord me = session.Player;
            PlayerRecord friend = server.Store.ById(request.friendId);
            Table table = server.Tables.FirstOrDefault(t => t.Id == request.tableId);
            Table mine = server.TableOf(me);
            TableInvitationStatus status;
            if (friend == null)
                status = TableInvitationStatus.INVALID_INVITATION;
            else if (!me.Friends.Contains(friend.Id))
                status = TableInvitationStatus.NOT_A_FRIEND;
            else if (!friend.Online)
                status = TableInvitationStatus.INVALID_IS_OFFLINE;
            else if (mine != null && mine == table)
                status = TableInvitationStatus.SAME_TABLE;
            else if (table == null ? !(friend.Computer && friend.Hosting && request.tableId == HostedTableId(friend) && server.TableOf(friend) == null) : table.SeatOf(friend) == null)
                status = TableInvitationStatus.INVALID_INVITATION;
            else if (table != null && table.FreeSeat() == null)
                status = TableInvitationStatus.TABLE_IS_FULL;
            else if ((table != null && table.state == TableState.PLAYING_GAME) || me.Chips < MinChips(server.Settings, table == null ? GameType.POINT : table.Type))
                status = TableInvitationStatus.CANNOT_JOIN_TABLE;
            else
                status = TableInvitationStatus.SUCCESS;
            session.Send(new SM_TABLE_INVITATION_RESPONSE_RESULT { status = status });
            if (status == TableInvitationStatus.SUCCESS)
            {
                // Accepted at another table: the player leaves it for the friend's.
                if (mine != null)
                {
                    mine.Leave(mine.SeatOf(me));
                }
                if (table == null)
                {
                    table = Create(server, GameType.POINT, request.tableId);
                    table.SitComputer(friend);
                }
                table.Sit(me);
            }
        }

        /// <summary>
        /// CM_INVITE_TO_TABLE: an online member of the population comes to sit after a moment, a
        /// human friend gets the invitation. One answer: SUCCESS if anyone was invited, else the
        /// first refusal.
        /// </summary>
        void InviteFriends(Seat seat, GameRequest[] requests)
        {
            var statuses = new List<TableInvitationStatus>();
            foreach (var request in requests)
            {
                PlayerRecord friend = server.Store.ById(request.friendId);
                TableInvitationStatus status;
                if (friend == null || !seat.Player.Friends.Contains(friend.Id))
                    status = TableInvitationStatus.NOT_A_FRIEND;
                else if (!friend.Online)
                    status = TableInvitationStatus.INVALID_IS_OFFLINE;
                else if (SeatOf(friend) != null)
                    status = TableInvitationStatus.SAME_TABLE;
                else if (FreeSeat() == null)
                    status = TableInvitationStatus.TABLE_IS_FULL;
                else if (server.TableOf(friend) != null)
                    status = TableInvitationStatus.CANNOT_JOIN_TABLE;
                else
                    status = TableInvitationStatus.SUCCESS;
                statuses.Add(status);
                if (status != TableInvitationStatus.SUCCESS)
                {
                    continue;
                }
                if (friend.Computer)
                {
                    server.Later(2500, () =>
                    {
                        if (!closed && FreeSeat() != null && server.TableOf(friend) == null)
                        {
                            SitComputer(friend);
                        }
                    });
                }
                else
                {
                    server.SessionOf(friend)?.Send(new SM_INVITED_TO_TABLE { gameRequest = new GameRequest { tableId = Id, friendId = seat.Player.Id } });
                }
            }
            SendTo(seat, new SM_INVITE_TO_TABLE_RESULT
            {
                status = statuses.Contains(TableInvitationStatus.SUCCESS) ? TableInvitationStatus.SUCCESS : statuses.DefaultIfEmpty(TableInvitationStatus.INVALID_INVITATION).First()
            });
        }

        // ---------------------------------------------------------------- packets

        void After(int ms, Action action)
        {
            int at = epoch;
            server.Later(ms, () =>
            {
                if (!closed && at == epoch)
                {
                    action();
                }
            });
        }

        void SendTo(Seat seat, Packet packet)
        {
            if (!seat.Player.Computer && !seat.Left)
            {
                server.SessionOf(seat.Player)?.Send(packet);
            }
        }

        void Broadcast(Packet packet, Seat except = null)
        {
            foreach (var seat in Seated.Where(s => s != except).ToList())
            {
                SendTo(seat, packet);
            }
        }

        SM_TABLE_UPDATE_INFO UpdateInfo()
        {
            return new SM_TABLE_UPDATE_INFO { tableState = state, startGameTimeMs = startAt };
        }

        SM_TABLE_INFO TableInfo()
        {
            return new SM_TABLE_INFO
            {
                id = Id, name = Name, seats = Seated.Select(SeatPacket).ToArray(), tableState = state, gameStartTimeMs = startAt,
                config = new RummyGameConfigPD
                {
                    id = (int)Type + 1, maxUser = seats.Length,
                    pointRummyValue = IsPool ? MinChips(Settings, Type) / 100 : Settings.PointValue,
                    rakePercentage = Rake, turnTime = TurnMs, declarationPhaseTime = DeclarationMs, gameStartTime = CountdownMs,
                    gameType = Type, gameVariant = GameVariant.THIRTEEN_CARD
                },
                jokersPerDeck = JokersPerDeck,
                currencyType = Wire.Ordinal(CurrencyType.CHIPS)
            };
        }

        static TableSeatPacketData SeatPacket(Seat seat)
        {
            return new TableSeatPacketData
            {
                seatIndex = seat.Index, displayName = seat.Player.Name, playerInfo = seat.Player.Info(),
                playerStats = seat.Player.Stats(), facebookUserId = seat.Player.FacebookId
            };
        }

        static Hand HandPacket(Seat seat)
        {
            long now = Server.NowMs;
            return new Hand { cardGroups = seat.Groups.Select((g, i) => new CardGroup { groupId = (byte)i, cards = g.ToArray(), createdTimeMS = now }).ToArray() };
        }
    }
}
