using System;
using System.IO;
using Rummy.Tests.Jobs;

namespace Rummy.Tests.Shop
{
    /// <summary>
    /// Helpers for the shop and notice tests played through the real start.
    /// </summary>
    public static class Shop
    {
        /// <summary>What the game printed (the URLs it opened) while the action ran.</summary>
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }
    }
}
