using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using BranoVex.Injector;
using BranoVex.Network;
using BranoVex.Network.Packets;
using CmnTools.Suice;
using GameServer;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rummy.Tests.Jobs
{
    /// <summary>
    /// The real start as ./start joins it: the game server stand-in as its own process on the
    /// configured loopback port (with its player records in a temp folder), and the host with its
    /// start scene, frame loop and typed commands, in-process with its PlayerPrefs in the same folder.
    /// </summary>
    public sealed class Play : IDisposable
    {
        private static readonly int Port = ((BranoVex.Config.BranoVexConfig)UnityEngine.Resources.Load("Config/BranoVexConfig",
            typeof(BranoVex.Config.BranoVexConfig))).NetworkConfig.GetServerInfo().Port;
        private readonly string[] serverArgs;
        private Process server;
        private readonly StringBuilder serverLog = new StringBuilder();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "rummy-test-" + Guid.NewGuid().ToString("N"));
        public HostGame Game;
        private readonly Wire wire = new Wire();

        public Play(params string[] serverArgs)
        {
            Directory.CreateDirectory(Folder);
            this.serverArgs = serverArgs;
            StartServer();
            StartGame();
        }

        private void StartServer()
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(Path.Combine(Folder, "players.json"));
            foreach (string arg in serverArgs)
            {
                start.ArgumentList.Add(arg);
            }
            int logged = ServerLog.Length;
            server = Process.Start(start);
            server.OutputDataReceived += (s, e) => { lock (serverLog) serverLog.AppendLine(e.Data); };
            server.ErrorDataReceived += (s, e) => { lock (serverLog) serverLog.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            WaitUntilListening(logged);
        }

        /// <summary>
        /// Stops the server process and starts it again on the same port and player records; the
        /// game keeps running, and whileDown (e.g. a WaitFor) runs while the server is away.
        /// </summary>
        public void Restart(Action whileDown = null)
        {
            server.Kill(true);
            server.WaitForExit();
            whileDown?.Invoke();
            StartServer();
        }

        /// <summary>Starts the game (again): a restart keeps the PlayerPrefs file, so it is the same device.</summary>
        public void StartGame()
        {
            Game = new HostGame(Path.Combine(Folder, "prefs.json"));
            Game.Start();
        }

        public string Do(string command)
        {
            return Game.Command(command);
        }

        /// <summary>An object of the running game, as its injector holds it.</summary>
        public static T Get<T>()
        {
            var injector = (Injector)typeof(UnityInjector).GetProperty("Injector", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(UnityEngine.Object.FindObjectOfType<Rummy.DependencyInjection.RummyInjector>());
            return injector.GetInstance<T>();
        }

        /// <summary>The packets as the server sends them, into the client's own reading path, then frames until the client has run them.</summary>
        public void Send(params Packet[] packets)
        {
            var service = Get<PacketReceivedService>();
            foreach (Packet packet in packets)
            {
                byte[] frame = wire.Frame(packet);
                var state = new ReadStateObject();
                Array.Copy(frame, state.ReadBuffer.array(), frame.Length);
                state.ReadBuffer.limit(frame.Length);
                service.HandleReceivedPacket(state);
            }
            Game.Wait(0.4f);
        }

        /// <summary>A typed command on the server stand-in's standard input.</summary>
        public void Server(string command)
        {
            server.StandardInput.WriteLine(command);
            server.StandardInput.Flush();
        }

        public string ServerLog
        {
            get { lock (serverLog) return serverLog.ToString(); }
        }

        /// <summary>Runs the game until `show` prints the text, and returns that screen.</summary>
        public string WaitFor(string text, float seconds = 15)
        {
            var clock = Stopwatch.StartNew();
            string screen = Do("show");
            while (!screen.Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "no \"" + text + "\" on the screen:\n" + screen);
                Game.Wait(0.2f);
                screen = Do("show");
            }
            return screen;
        }

        /// <summary>Logs in as guest, closes the daily reward popup of the day's first login, and returns the lobby.</summary>
        public string Lobby()
        {
            LoginAsGuest();
            WaitFor("ViewCommonPopupDailyReward");
            Do("click ViewCommonPopupDailyReward/ElementButtonCancel");
            return WaitFor("ElementButtonGetIAP");
        }

        /// <summary>Logs in as guest from the login screen and waits for the lobby.</summary>
        public string LoginAsGuest()
        {
            WaitFor("ButtonGuestLogin");
            Do("click ButtonGuestLogin");
            string lobby = WaitFor("MappedLabelName: \"");
            // The server's sale opens its popup at a game's first login: it is closed here.
            if (!lobby.Contains("ViewPopupSale"))
            {
                return lobby;
            }
            Do("click CancelButton");
            return WaitFor("MappedLabelName: \"");
        }

        /// <summary>A field of the server's record of this device's player (from its JSON file).</summary>
        public JsonElement Player(string field)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Folder, "players.json")));
            foreach (JsonElement player in doc.RootElement.EnumerateArray())
            {
                if (player.GetProperty("DeviceId").ToString() == UnityEngine.Headless.Engine.DeviceId)
                {
                    return player.GetProperty(field).Clone();
                }
            }
            throw new InvalidOperationException("no player for this device");
        }

        /// <summary>How many times the server logged the text.</summary>
        public int Count(string logLine)
        {
            return Regex.Matches(ServerLog, Regex.Escape(logLine)).Count;
        }

        /// <summary>Runs the game until the server has logged the text.</summary>
        public void WaitForServer(string text)
        {
            var clock = Stopwatch.StartNew();
            while (!ServerLog.Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 15, "the server did not log \"" + text + "\":\n" + ServerLog);
                Game.Wait(0.2f);
            }
        }

        /// <summary>
        /// Waits for this test's own server to say that it listens (in what it logged after the
        /// given length); it fails at once when that server has ended, e.g. when another one holds the port.
        /// </summary>
        private void WaitUntilListening(int logged)
        {
            var clock = Stopwatch.StartNew();
            while (ServerLog.IndexOf("listening on", logged, StringComparison.Ordinal) < 0)
            {
                Assert.False(server.HasExited, "the test's server stopped (does another server hold port " + Port + "?):\n" + ServerLog);
                Assert.True(clock.Elapsed.TotalSeconds < 30, "the server does not say it listens:\n" + ServerLog);
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            UnityEngine.Headless.Engine.Reset();
            if (!server.HasExited)
            {
                server.Kill(true);
                server.WaitForExit();
            }
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
