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
        /// <summary>Logs in as guest and closes the daily reward popup of the day's first login.</summary>
        public static string Lobby(this Play play)
        {
            play.LoginAsGuest();
            play.WaitFor("ViewCommonPopupDailyReward");
            play.Do("click ElementButtonCancel");
            return play.WaitFor("ElementButtonGetIAP");
        }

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
