// The host: the short example that plays the Unity engine's part for this headless build (see README).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Host
{
    /// <summary>
    /// Starts the game and runs its frame loop, taking one command a line from standard input. The
    /// game's log goes to standard error; what the commands print goes to standard output.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextWriter output = Console.Out;
            Console.SetOut(Console.Error);

            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            // Started by ./start, lines beginning with `server ` go to the game server's standard input.
            string serverInput = Environment.GetEnvironmentVariable("RUMMY_SERVER_INPUT");
            TextWriter server = serverInput == null ? null : new StreamWriter(serverInput) { AutoFlush = true };

            HostGame game = new HostGame();
            game.Start();
            while (!game.Finished && !lines.IsCompleted)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    if (Console.IsInputRedirected)
                    {
                        output.WriteLine("> " + line);
                    }
                    if (server != null && line.StartsWith("server "))
                    {
                        server.WriteLine(line.Substring("server ".Length));
                    }
                    else
                    {
                        output.Write(game.Command(line));
                    }
                }
                else
                {
                    game.Wait(HostGame.FrameSeconds);
                    output.Write(game.Changes());
                }
                output.Flush();
            }
            return 0;
        }
    }
}
