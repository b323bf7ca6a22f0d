// Stand-in for the game's server: a console program for this machine's loopback address, on the
// host and port the client's own config names (Resources/Config/BranoVexConfig, read the way the
// client reads it). Options: --port N, --min-version N, --latest-version N, --data FILE,
// --chips N (starting chips), --turn-seconds N, --declare-seconds N, --countdown-seconds N,
// --result-seconds N, --chest-minutes N, --off points|pool101|pool201, --no-computer-drops (computer
// seats never drop nor finish unless told with `finish`, for tests that wait for a turn).
// It reads typed commands from standard input (`help` lists them) and prints one line a packet.
using System;
using BranoVex.Config;
using UnityEngine;

namespace GameServer
{
    class Settings
    {
        public string Host = "localhost";
        public int Port = 9339;
        public int MinVersion;
        public int LatestVersion;
        public string DataFile = System.IO.Path.Combine(AppContext.BaseDirectory, "gameserver-players.json");
        public int PingSeconds = 15;
        public long StartChips = 10000;
        public int PointValue = 10;
        public int TurnSeconds = 30;
        public bool ComputersDrop = true;
        public int DeclareSeconds = 30;
        public int CountdownSeconds = 10;
        public int ResultSeconds = 8;
        public int ChestMinutes = 60;
        public int ChestChips = 1000;
        public int FbConnectReward = 5000;
        public int FbInviteReward = 500;
        public int FbInvitePlayReward = 1000;
        public bool PointsOn = true;
        public bool Pool101On = true;
        public bool Pool201On = true;
        /// <summary>The chips a game type needs; a pool's entry fee too.</summary>
        public int MinPoints = 800;
        public int MinPool101 = 500;
        public int MinPool201 = 1000;

        public static Settings Load(string[] args)
        {
            var settings = new Settings();
            var config = (BranoVexConfig)Resources.Load("Config/BranoVexConfig", typeof(BranoVexConfig));
            if (config != null)
            {
                NetworkConfig.ServerInfo server = config.NetworkConfig.GetServerInfo();
                settings.Host = server.Hostname;
                settings.Port = server.Port;
                // By default the shipped client is current: neither below the minimum nor the latest.
                settings.MinVersion = settings.LatestVersion = config.AuthConfig.ClientVersion;
            }
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": settings.Port = int.Parse(value); break;
                    case "--min-version": settings.MinVersion = int.Parse(value); break;
                    case "--latest-version": settings.LatestVersion = int.Parse(value); break;
                    case "--data": settings.DataFile = value; break;
                    case "--chips": settings.StartChips = long.Parse(value); break;
                    case "--turn-seconds": settings.TurnSeconds = int.Parse(value); break;
                    case "--declare-seconds": settings.DeclareSeconds = int.Parse(value); break;
                    case "--countdown-seconds": settings.CountdownSeconds = int.Parse(value); break;
                    case "--result-seconds": settings.ResultSeconds = int.Parse(value); break;
                    case "--chest-minutes": settings.ChestMinutes = int.Parse(value); break;
                    case "--off": settings.SetGame(value, false); break;
                    case "--no-computer-drops": settings.ComputersDrop = false; i--; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return settings;
        }

        public bool SetGame(string name, bool on)
        {
            switch (name)
            {
                case "points": PointsOn = on; return true;
                case "pool101": Pool101On = on; return true;
                case "pool201": Pool201On = on; return true;
                default: return false;
            }
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            var server = new Server(Settings.Load(args));
            server.Start();
            new Commands(server).ReadAll(Console.In);
        }
    }
}
