// Stand-in for the game's server: its player records, kept in one small JSON file so that a
// restart keeps them. Besides the players who log in, it holds a small population of other
// players (the computer-played seats, friends, requests and leaderboard rows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Calleza.Packets;
using Rummy.StaticData;

namespace GameServer
{
    class PlayerRecord
    {
        public long Id;
        public string DeviceId;
        public long FacebookId;
        public string Name;
        public int AvatarId;
        public long Chips;
        public int Level = 1;
        public long Exp;
        public bool Vip;
        public bool Computer;
        public bool Online;
        /// <summary>A member of the population inviting its friends to its table.</summary>
        public bool Hosting;
        public int GamesPlayed;
        public int GamesWon;
        public int Dropped;
        public long PointsWon;
        public long PointsLost;
        public long HighestChipsWon;
        public long HighestChipsLevel;
        public long RegisteredMs;
        public int LoginDays;
        public string LastLoginDay;
        public long NextChestMs;
        public List<long> Friends = new List<long>();
        /// <summary>Players who asked this one to be friends.</summary>
        public List<long> FriendRequests = new List<long>();
        /// <summary>Chips won, by leaderboard period ("all", "m2024-05", "d2024-05-31").</summary>
        public Dictionary<string, long> Won = new Dictionary<string, long>();

        public PublicPlayerInfo Info()
        {
            return new PublicPlayerInfo
            {
                uniqueId = Id, avatarId = AvatarId, displayName = Name, exp = Exp, level = Level,
                facebookId = FacebookId, chips = Chips, isVip = Vip
            };
        }

        public PlayerStatsPacket Stats()
        {
            return new PlayerStatsPacket
            {
                countDropped = Dropped, pointsWon = PointsWon, highestChipsWon = HighestChipsWon,
                gamesPlayed = GamesPlayed, consecutiveLoginDays = LoginDays, registrationDate = RegisteredMs,
                pointsLost = PointsLost, gamesWon = GamesWon, highestChipsLevel = HighestChipsLevel
            };
        }

        public FriendPacketData AsFriend()
        {
            return new FriendPacketData { id = Id, facebookId = FacebookId, displayName = Name, online = Online };
        }

        public FriendDataBasePacketData AsRequester()
        {
            return new FriendDataBasePacketData { id = Id, facebookId = FacebookId, displayName = Name, online = Online };
        }

        /// <summary>Experience for a hand played (more for a win); the level follows the client's own level table.</summary>
        public void GainExp(long exp, LevelUpData levels)
        {
            Exp += exp;
            Level = Store.LevelOf(Exp, levels);
        }

        public void AddChips(long amount)
        {
            Chips += amount;
            HighestChipsLevel = Math.Max(HighestChipsLevel, Chips);
        }
    }

    class Store
    {
        static readonly string[] PopulationNames =
        {
            "Aarav", "Priya", "Rohan", "Meera", "Kabir", "Ananya", "Vikram", "Isha", "Arjun", "Neha", "Dev", "Kavya"
        };

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public List<PlayerRecord> Players = new List<PlayerRecord>();

        /// <summary>The client's level table (Resources/static_data, read by its StaticDataLoader).</summary>
        public LevelUpData Levels;

        string path;

        public static Store Load(string path, Random random)
        {
            var staticData = new StaticDataLoader();
            staticData.Initialize();
            LevelUpData levels = staticData.DATA.LvlUpData;
            Store store = File.Exists(path)
                ? new Store { Players = JsonSerializer.Deserialize<List<PlayerRecord>>(File.ReadAllText(path), Json) }
                : CreatePopulation(random, levels);
            store.path = path;
            store.Levels = levels;
            foreach (var player in store.Players.Where(p => !p.Computer))
            {
                player.Online = false;
            }
            return store;
        }

        public static int LevelOf(long exp, LevelUpData levels)
        {
            return levels.Temp.Values.Where(l => l.Exp <= exp).Select(l => l.Level).DefaultIfEmpty(1).Max();
        }

        static Store CreatePopulation(Random random, LevelUpData levels)
        {
            var store = new Store();
            long now = Server.NowMs;
            for (int i = 0; i < PopulationNames.Length; i++)
            {
                var member = new PlayerRecord
                {
                    Id = 5001 + i, Name = PopulationNames[i], Computer = true, Online = i % 3 != 2, Hosting = i % 4 == 0,
                    AvatarId = 1 + i % 8, Exp = random.Next(0, 60000), Chips = 5000 + random.Next(500) * 1000,
                    GamesPlayed = random.Next(20, 900), RegisteredMs = now - random.Next(10, 700) * 86400000L,
                    LoginDays = random.Next(1, 6)
                };
                member.Level = LevelOf(member.Exp, levels);
                member.GamesWon = member.GamesPlayed / (2 + random.Next(4));
                member.Dropped = member.GamesPlayed / (5 + random.Next(5));
                member.PointsWon = member.GamesWon * (long)random.Next(20, 60);
                member.PointsLost = (member.GamesPlayed - member.GamesWon) * (long)random.Next(20, 60);
                member.HighestChipsWon = random.Next(1, 200) * 100;
                member.HighestChipsLevel = member.Chips + random.Next(0, 100) * 1000;
                member.Won["all"] = random.Next(10, 2000) * 100;
                member.Won[Periods(now)[1]] = random.Next(5, 200) * 100;
                member.Won[Periods(now)[2]] = random.Next(5, 500) * 100;
                member.Won[Periods(now)[3]] = random.Next(0, 50) * 100;
                store.Players.Add(member);
            }
            return store;
        }

        /// <summary>
        /// The leaderboard period keys of a moment, by ranking id: all time, its week, its month,
        /// its day.
        /// </summary>
        public static string[] Periods(long ms)
        {
            DateTime day = DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.Date;
            return new[] { "all", "w" + WeekStart(day).ToString("yyyy-MM-dd"), "m" + day.ToString("yyyy-MM"), "d" + day.ToString("yyyy-MM-dd") };
        }

        /// <summary>When the ranking's period ends, in server epoch ms; 0 for all time.</summary>
        public static long PeriodEnd(long ms, int rankingId)
        {
            DateTime day = DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.Date;
            DateTime end;
            switch (rankingId)
            {
                case 1: end = WeekStart(day).AddDays(7); break;
                case 2: end = new DateTime(day.Year, day.Month, 1).AddMonths(1); break;
                case 3: end = day.AddDays(1); break;
                default: return 0;
            }
            return new DateTimeOffset(end).ToUnixTimeMilliseconds();
        }

        static DateTime WeekStart(DateTime day)
        {
            return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
        }

        public void Save()
        {
            // Written aside and moved over, so a server stopped while saving keeps the last whole file.
            File.WriteAllText(path + ".new", JsonSerializer.Serialize(Players, Json));
            File.Move(path + ".new", path, true);
        }

        public PlayerRecord ById(long id)
        {
            return Players.FirstOrDefault(p => p.Id == id);
        }

        public IEnumerable<PlayerRecord> Population
        {
            get { return Players.Where(p => p.Computer); }
        }

        /// <summary>
        /// A new player with starting chips, three friends and two friend requests from the
        /// population.
        /// </summary>
        public PlayerRecord NewPlayer(string namePrefix, long startChips, Random random)
        {
            long id = Math.Max(1000, Players.Where(p => !p.Computer).Select(p => p.Id).DefaultIfEmpty(1000).Max()) + 1;
            var player = new PlayerRecord
            {
                Id = id, Name = namePrefix + " " + (id % 10000), Chips = startChips, HighestChipsLevel = startChips,
                RegisteredMs = Server.NowMs, AvatarId = 1 + random.Next(8)
            };
            var others = Population.OrderBy(p => random.Next()).ToList();
            foreach (var friend in others.Take(3))
            {
                player.Friends.Add(friend.Id);
                friend.Friends.Add(id);
            }
            player.FriendRequests.AddRange(others.Skip(3).Take(2).Select(p => p.Id));
            Players.Add(player);
            return player;
        }
    }
}
