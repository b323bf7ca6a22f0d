/*
 * Adds banners straight to the ControllerNotification found through Play.Get, then samples the
 * banner label every 0.1 s to see which banners show and in what order. Shown records each change
 * of text and ignores empty labels. A banner therefore counts once however long it stays, and one
 * that is never on screen at a sample is missed. The tests vary only the priority and the duration
 * of the added banners.
 */
using System.Collections.Generic;
using BranoVex.Data;
using BranoVex.Interface.Common.Notification;
using BranoVex.Interface.Views;
using BranoVex.Localization;
using BranoVex.State;
using Rummy.Notification.Interface;
using Rummy.Tests.Jobs;
using Xunit;

namespace Rummy.Tests.Shop
{
    /// <summary>
    /// The banner queue of ControllerNotification: one banner at a time; a more urgent one takes the
    /// place of the banner on screen, and the waiting ones show most urgent first.
    /// </summary>
    public class NotificationQueueTests
    {
        /// <summary>
        /// Builds a lobby banner from a server-message localization key carrying text, at the given
        /// priority. It lasts 1000 ms unless told otherwise.
        /// </summary>
        static TaskNotification Banner(string text, EnumNotificationPriority priority, long durationMs = 1000L)
        {
            return new TaskNotification(new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.Notification_Server_Message, text)),
                EnumGameState.LOBBY, priority, durationMs);
        }

        /// <summary>The banner texts in the order they showed, over the given seconds.</summary>
        static List<string> Shown(Play play, float seconds)
        {
            var shown = new List<string>();
            for (float t = 0; t < seconds; t += 0.1f)
            {
                string screen = play.Do("show");
                // Reads the text of the first ElementLabelMessage, between its opening and closing
                // quotes.
                int at = screen.IndexOf("ElementLabelMessage: \"") + "ElementLabelMessage: \"".Length;
                string text = screen.Substring(at, screen.IndexOf('"', at) - at);
                // Empty text is skipped, and a text equal to the last recorded one is not added
                // again. For example, samples "a", "", "a", "b" give ["a", "b"].
                if (text != "" && (shown.Count == 0 || shown[shown.Count - 1] != text))
                {
                    shown.Add(text);
                }
                play.Game.Wait(0.1f);
            }
            return shown;
        }

        [Fact]
        public void MoreUrgentBannerReplacesTheOneOnScreen()
        {
            using (var play = new Play())
            {
                play.Lobby();
                var notification = Play.Get<ControllerNotification>();
                notification.AddNotification(Banner("normal", EnumNotificationPriority.NORMAL));
                notification.AddNotification(Banner("optional", EnumNotificationPriority.OPTIONAL));
                notification.AddNotification(Banner("urgent", EnumNotificationPriority.URGENT));
                // All three banners are added before any sample, so within 0.5 s only the urgent
                // one must ever show.
                Assert.Equal(new[] { "urgent" }, Shown(play, 0.5f));
            }
        }

        [Fact]
        public void TheReplacedBannersTimeDoesNotHideTheBarOfTheOneOnScreen()
        {
            using (var play = new Play())
            {
                play.Lobby();
                var notification = Play.Get<ControllerNotification>();
                notification.AddNotification(Banner("optional", EnumNotificationPriority.OPTIONAL));
                play.Game.Wait(0.5f);
                notification.AddNotification(Banner("urgent", EnumNotificationPriority.URGENT, 3000L));
                // The check comes 2.2 s after the optional banner was added, past its 1000 ms but
                // within the urgent banner's 3000 ms. The bar must still be at its shown position.
                play.Game.Wait(1.7f);
                Assert.Contains("ElementLabelMessage: \"urgent\"", play.Do("show"));
                Assert.Equal(503f, UnityEngine.GameObject.Find("ElementButtonNotification").transform.localPosition.y);
            }
        }

        [Fact]
        public void WaitingBannersShowMostUrgentFirst()
        {
            using (var play = new Play())
            {
                play.Lobby();
                var notification = Play.Get<ControllerNotification>();
                notification.AddNotification(Banner("urgent", EnumNotificationPriority.URGENT));
                notification.AddNotification(Banner("optional", EnumNotificationPriority.OPTIONAL));
                notification.AddNotification(Banner("normal", EnumNotificationPriority.NORMAL));
                notification.AddNotification(Banner("second urgent", EnumNotificationPriority.URGENT));
                // The banners are sampled for 12 s, with 1000 ms each. The two urgent banners keep
                // the order they were added in, ahead of normal, then optional.
                Assert.Equal(new[] { "urgent", "second urgent", "normal", "optional" }, Shown(play, 12));
            }
        }
    }
}
