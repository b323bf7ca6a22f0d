using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using BranoVex.Network.Packets;
using Rummy.Tests.Jobs;

namespace Rummy.Tests.Social
{
    /// <summary>
    /// The real start (server stand-in and host) logged in as a guest with the daily reward closed,
    /// plus what the social tests look at: the server's player records, the packets it logged, and
    /// SM packets handed straight to the client's reading path as the server would send them.
    /// </summary>
    public sealed class SocialPlay : IDisposable
    {
        public readonly Play Play = new Play();

        public SocialPlay()
        {
            Play.Lobby();
        }

        public T Get<T>()
        {
            return Play.Get<T>();
        }

        /// <summary>Joins a Points table and waits until its info popup has gone.</summary>
        public void JoinPointsTable()
        {
            Play.Do("click ElementButtonPointsRummy");
            Play.WaitFor("ViewPopupGameInfo");
            Play.Game.Wait(0.2f);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (Play.Do("show").Contains("ViewPopupGameInfo") && clock.Elapsed.TotalSeconds < 15)
            {
                Play.Game.Wait(0.2f);
            }
        }

        /// <summary>The name shown at another player's seat (0-2) of the table on screen, once someone sits there.</summary>
        public string SeatName(int seat)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                Match name = Regex.Match(Play.Do("show"), "  DynamicPlayerGame" + seat + ": \n(?:    .*\n)*?    ElementLabelName: \"([^\"]+)\"");
                if (name.Success)
                {
                    return name.Groups[1].Value;
                }
                Xunit.Assert.True(clock.Elapsed.TotalSeconds < 15, "nobody sits at seat " + seat);
                Play.Game.Wait(0.2f);
            }
        }

        /// <summary>How many times the server logged receiving the packet.</summary>
        public int Received(string packetName)
        {
            return Regex.Matches(Play.ServerLog, "<- \\d+ " + packetName + "\\b").Count;
        }

        /// <summary>The server's record of a player (a member of the population or the guest), by name.</summary>
        public JsonElement Record(string name)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Play.Folder, "players.json")));
            return doc.RootElement.EnumerateArray().First(p => p.GetProperty("Name").GetString() == name).Clone();
        }

        public string NameOf(long id)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(Play.Folder, "players.json")));
            return doc.RootElement.EnumerateArray().First(p => p.GetProperty("Id").GetInt64() == id).GetProperty("Name").GetString();
        }

        public long[] MyFriends()
        {
            return Play.Player("Friends").EnumerateArray().Select(f => f.GetInt64()).ToArray();
        }

        public void Send(params Packet[] packets)
        {
            Play.Send(packets);
        }

        public void Dispose()
        {
            Play.Dispose();
        }
    }
}
