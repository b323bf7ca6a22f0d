// Stand-in for the game's server: the commands typed on its standard input, one a line, to send
// the server-side events the client reacts to. A trailing #N picks session N (see `sessions`);
// without it a command goes to every logged-in session.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BranoVex.Network;
using Calleza.Packets;

namespace GameServer
{
    class Commands
    {
        const string Help = @"commands (a trailing #N picks session N, else every logged-in session):
  sessions | tables                    what is connected, what is played
  close KICK|BAN|SERVER_RESTART|...    SM_CONNECTION_CLOSED with that reason, then the connection closes
  drop                                 the connection closes without a word
  down SECONDS                         the server stops listening and drops everyone, back after SECONDS
  restart SECONDS                      SERVER_RESTART to everyone, then down for SECONDS
  versions MIN LATEST                  the version gate in SM_INIT from now on (drop to make clients reconnect)
  shutdown                             SM_SET_SHUTDOWN_STATE now to every connection and at every later login
  notify TEXT                          SM_NOTIFICATION banner
  popup ID HOURS URL|- TEXT            SM_DISPLAY_POPUPS: one popup with one button (OPEN_URL when a URL is given)
  chips N                              set the player's chips (SM_CHIPS_UPDATED)
  finish                               at the player's table, the next computer seat to move finishes (first declare)
  game points|pool101|pool201 on|off   a game type on or off for joining and for later logins' SM_CONFIG
  friendrequest [MEMBER_ID]            a member of the population asks the player to be friends
  tableinvite [MEMBER_ID]              an online friend from the population invites the player to its table
  online MEMBER_ID on|off              a member of the population comes online or goes offline (its friends hear of it)
  quit                                 stop the server";

        readonly Server server;

        public Commands(Server server)
        {
            this.server = server;
        }

        public void ReadAll(TextReader input)
        {
            Server.Log("type `help` for the commands");
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    return;
                }
                server.Run(() => Execute(line.Trim()));
            }
            // Standard input ended (started in the background): keep serving.
            Thread.Sleep(Timeout.Infinite);
        }

        void Execute(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count == 0)
            {
                return;
            }
            var targets = server.Sessions.Where(s => s.Player != null).ToList();
            if (words.Count > 1 && words[words.Count - 1].StartsWith("#"))
            {
                int no = int.Parse(words[words.Count - 1].Substring(1));
                targets = server.Sessions.Where(s => s.No == no).ToList();
                words.RemoveAt(words.Count - 1);
            }
            string command = words[0];
            var args = words.Skip(1).ToList();
            string rest = string.Join(" ", args);
            switch (command)
            {
                case "help":
                    Console.WriteLine(Help);
                    break;
                case "sessions":
                    foreach (var session in server.Sessions)
                    {
                        Console.WriteLine("  " + session + (session.Player == null ? "" : ", chips " + session.Player.Chips));
                    }
                    break;
                case "tables":
                    foreach (var table in server.Tables)
                    {
                        Console.WriteLine("  table " + table.Id + " " + table.Type);
                    }
                    break;
                case "close":
                    var reason = (ConnectionCloseReason)Enum.Parse(typeof(ConnectionCloseReason), args[0], true);
                    foreach (var session in targets)
                    {
                        session.Send(new SM_CONNECTION_CLOSED { reason = reason });
                        session.Close();
                    }
                    break;
                case "drop":
                    targets.ForEach(s => s.Drop());
                    break;
                case "down":
                    server.Down(int.Parse(args[0]));
                    break;
                case "restart":
                    foreach (var session in server.Sessions.ToList())
                    {
                        session.Send(new SM_CONNECTION_CLOSED { reason = ConnectionCloseReason.SERVER_RESTART });
                        session.Close();
                    }
                    server.Down(int.Parse(args[0]));
                    break;
                case "versions":
                    server.Settings.MinVersion = int.Parse(args[0]);
                    server.Settings.LatestVersion = int.Parse(args[1]);
                    Server.Log("SM_INIT will say min " + args[0] + ", latest " + args[1]);
                    break;
                case "shutdown":
                    server.ShuttingDown = true;
                    server.Sessions.ForEach(s => s.Send(new SM_SET_SHUTDOWN_STATE()));
                    break;
                case "notify":
                    targets.ForEach(s => s.Notify("Notice", rest));
                    break;
                case "popup":
                    targets.ForEach(s => s.ShowPopup(long.Parse(args[0]), int.Parse(args[1]), string.Join(" ", args.Skip(3)), args[2] == "-" ? null : args[2]));
                    break;
                case "chips":
                    foreach (var session in targets)
                    {
                        session.Player.Chips = long.Parse(args[0]);
                        session.Send(new SM_CHIPS_UPDATED { chips = session.Player.Chips });
                    }
                    server.Store.Save();
                    break;
                case "finish":
                    foreach (var session in targets)
                    {
                        Table table = server.TableOf(session.Player);
                        if (table != null)
                        {
                            table.ComputerFinishes = true;
                        }
                    }
                    break;
                case "game":
                    if (!server.Settings.SetGame(args[0], args[1] == "on"))
                    {
                        Console.WriteLine("no game type " + args[0]);
                    }
                    break;
                case "friendrequest":
                    foreach (var session in targets)
                    {
                        PlayerRecord member = Member(args, session.Player, m => !session.Player.Friends.Contains(m.Id) && !session.Player.FriendRequests.Contains(m.Id));
                        if (member != null && !session.Player.FriendRequests.Contains(member.Id))
                        {
                            session.Player.FriendRequests.Add(member.Id);
                            session.Send(new SM_FRIEND_INVITATION { inviterData = member.AsRequester() });
                        }
                    }
                    server.Store.Save();
                    break;
                case "tableinvite":
                    foreach (var session in targets)
                    {
                        PlayerRecord member = Member(args, session.Player, m => session.Player.Friends.Contains(m.Id) && server.TableOf(m) == null);
                        if (member != null)
                        {
                            Table.Host(server, member);
                        }
                    }
                    server.Store.Save();
                    break;
                case "online":
                    PlayerRecord changed = server.Store.ById(long.Parse(args[0]));
                    if (changed == null || !changed.Computer)
                    {
                        Console.WriteLine("no member of the population " + args[0]);
                    }
                    else
                    {
                        changed.Online = args[1] == "on";
                        changed.Hosting &= changed.Online;
                        server.TellFriends(changed);
                        server.Store.Save();
                    }
                    break;
                default:
                    Console.WriteLine("unknown command; type `help`");
                    break;
            }
        }

        /// <summary>The member named by id, or else one that fits, from the population.</summary>
        PlayerRecord Member(System.Collections.Generic.List<string> args, PlayerRecord player, Func<PlayerRecord, bool> fits)
        {
            PlayerRecord member = args.Count > 0
                ? server.Store.ById(long.Parse(args[0]))
                : server.Store.Population.Where(fits).OrderByDescending(m => m.Online).FirstOrDefault();
            if (member == null || !member.Computer)
            {
                Console.WriteLine("no member of the population for " + player.Name);
                return null;
            }
            return member;
        }
    }
}
