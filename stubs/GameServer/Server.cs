// Stand-in for the game's server: the listener, the sessions, the tables and the clock. Every
// packet and every timed step runs under one lock, so the state needs no other guarding.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Calleza.Packets;

namespace GameServer
{
    class Server
    {
        public readonly object Gate = new object();
        public readonly Settings Settings;
        public readonly Wire Wire = new Wire();
        public readonly Random Random = new Random();
        public readonly Store Store;
        public readonly List<Session> Sessions = new List<Session>();
        public readonly List<Table> Tables = new List<Table>();
        public bool ShuttingDown;

        readonly List<TcpListener> listeners = new List<TcpListener>();
        int sessionCount;
        long tableCount;

        public Server(Settings settings)
        {
            Settings = settings;
            Store = Store.Load(settings.DataFile, Random);
            Store.Save();
        }

        public static long NowMs
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        }

        public static void Log(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
        }

        public void Start()
        {
            Listen();
            Every(Settings.PingSeconds * 1000, () =>
            {
                foreach (var session in Sessions.ToList())
                {
                    session.Send(new PING());
                }
            });
            Every(60000, ChangeSomeoneOnline);
        }

        /// <summary>Listens on each loopback address the configured host name stands for.</summary>
        void Listen()
        {
            var addresses = Dns.GetHostAddresses(Settings.Host).Where(IPAddress.IsLoopback).Distinct().ToList();
            if (addresses.Count == 0)
            {
                addresses.Add(IPAddress.Loopback);
            }
            foreach (var address in addresses)
            {
                var listener = new TcpListener(address, Settings.Port);
                listener.Start();
                listeners.Add(listener);
                Log("listening on " + address + " port " + Settings.Port + " (" + Settings.Host + ")");
                new Thread(() => Accept(listener)) { IsBackground = true }.Start();
            }
        }

        /// <summary>As a stopped server: stops listening and drops every connection; listens again after the seconds.</summary>
        public void Down(int seconds)
        {
            listeners.ForEach(l => l.Stop());
            listeners.Clear();
            Sessions.Where(s => !s.Closed).ToList().ForEach(s => s.Drop());
            Log("down for " + seconds + " s");
            Later(seconds * 1000, Listen);
        }

        void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return; // stopped by Down
                }
                Session session;
                lock (Gate)
                {
                    session = new Session(this, client, ++sessionCount);
                    Sessions.Add(session);
                    session.OnConnected();
                }
                new Thread(session.ReadLoop) { IsBackground = true }.Start();
            }
        }

        /// <summary>Runs an action under the lock after a delay.</summary>
        public void Later(int ms, Action action)
        {
            Task.Delay(Math.Max(0, ms)).ContinueWith(_ => Run(action));
        }

        void Every(int ms, Action action)
        {
            Later(ms, () =>
            {
                action();
                Every(ms, action);
            });
        }

        public void Run(Action action)
        {
            lock (Gate)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log("error: " + e);
                }
            }
        }

        public Session SessionOf(PlayerRecord player)
        {
            return Sessions.FirstOrDefault(s => s.Player == player && !s.Closed);
        }

        public Table TableOf(PlayerRecord player)
        {
            return Tables.FirstOrDefault(t => t.SeatOf(player) != null);
        }

        public long NewTableId()
        {
            return 100 + ++tableCount;
        }

        /// <summary>
        /// Now and then a member of the population comes online or goes offline; the human
        /// players who count them as friends hear of it.
        /// </summary>
        void ChangeSomeoneOnline()
        {
            var members = Store.Population.Where(p => TableOf(p) == null).ToList();
            if (members.Count == 0)
            {
                return;
            }
            var member = members[Random.Next(members.Count)];
            member.Online = !member.Online;
            member.Hosting = false;
            Server.Log("population: " + member.Name + (member.Online ? " comes online" : " goes offline"));
            TellFriends(member);
            if (member.Online && Random.Next(2) == 0)
            {
                Server.Log("population: " + member.Name + " hosts a table");
                Table.Host(this, member);
            }
            Store.Save();
        }

        public void TellFriends(PlayerRecord player)
        {
            foreach (var friendId in player.Friends)
            {
                var session = Sessions.FirstOrDefault(s => s.Player != null && s.Player.Id == friendId && !s.Closed);
                if (session != null)
                {
                    session.Send(player.Online ? new SM_FRIEND_LOGGED_IN { friendId = player.Id } : new SM_FRIEND_LOGGED_OUT { friendId = player.Id });
                }
            }
        }
    }
}
