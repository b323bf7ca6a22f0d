/*
 * Plays the shop, bonus, daily reward, settings, help, rating and server notice screens end to end
 * through a Play session, issuing click, type and server commands and checking the screen text
 * that Do and WaitFor return. Screens are read as lines such as ElementLabelPackage: "…", so
 * assertions search that text rather than objects. Server commands and ServerLog let a test change
 * the server's state mid-run and check what reached it. StartGame restarts the client inside the
 * same Play, so a test can check what survives a restart.
 */
using System.Diagnostics;
using System.Threading;
using Prime31;
using UnityEngine;
using Xunit;

namespace Rummy.Tests.Jobs
{
    /// <summary>
    /// The shop, reward, settings, help, rating and notice jobs played through the real start.
    /// </summary>
    public class ShopTests
    {
        [Fact]
        public void ChipPacksFromTheServerAreListedAndTheStoresRefusalShows()
        {
            using (var play = new Play())
            {
                play.Lobby();
                play.Do("click ElementButtonGetIAP");
                // The captured list text is checked for the first pack's label, its price and the
                // best-seller ribbon.
                string list = play.WaitFor("ElementLabelPackage");
                Assert.Contains("ElementLabelPackage: \"Starter Pack 10,000.00\"", list);
                Assert.Contains("ElementLabelPrice: \"$ 4.99\"", list);
                Assert.Contains("ElementBestSellerRibbon", list);
                play.Do("click ElementButtonIAP");
                // Cancel in the store dialog makes the store refuse, so the refusal message must
                // show and no purchase message may reach the server.
                play.Do("click ElementButtonCancel");
                play.WaitFor("LabelMessage: \"The store could not be reached. Please try again later.\"");
                Assert.DoesNotContain("CM_GOOGLE_APP_PURCHASE", play.ServerLog);
            }
        }

        [Fact]
        public void PaidPurchaseGoesToTheServerWhichDoesNotTakeItAsPaid()
        {
            using (var play = new Play())
            {
                // Keeps the chip label exactly as the lobby shows it, by cutting the text after
                // MappedLabelPlayerChip: " up to the next quote; e.g. a lobby with
                // MappedLabelPlayerChip: "5000" gives that same label back, and it must still be
                // on screen at the end.
                string chips = "MappedLabelPlayerChip: \"" + play.Lobby().Split("MappedLabelPlayerChip: \"")[1].Split('"')[0] + "\"";
                play.Do("click ElementButtonGetIAP");
                play.WaitFor("ElementLabelPackage");
                // Only the next store purchase succeeds, so the tap below produces a receipt for
                // the server.
                GoogleIAB.TestMakeNextPurchaseSucceed();
                play.Do("click ElementButtonIAP");
                play.WaitForServer("purchase of 'rummy.chips.10k'");
                // Half a second lets any further receipt arrive before the count is taken.
                play.Game.Wait(0.5f);
                // One purchase service: one receipt goes to the server for one tap.
                Assert.Equal(1, play.Count("CM_GOOGLE_APP_PURCHASE"));
                // After the server turns the receipt down, the error popup shows and the chip
                // label must be unchanged, so no chips were added.
                play.Do("click ElementButtonCancel");
                string screen = play.WaitFor("LabelMessage: \"Your purchase could not be completed (error 0).\"");
                Assert.Contains(chips, screen);
            }
        }

        [Fact]
        public void TooFewChipsForAGameOffersThePacks()
        {
            using (var play = new Play())
            {
                play.Lobby();
                // The server drops the balance to 100 chips, and waiting for the label makes sure
                // the client has it before a table is chosen.
                play.Server("chips 100");
                play.WaitFor("MappedLabelPlayerChip: \"100\"");
                play.Do("click ElementButtonPointsRummy");
                play.WaitFor("LabelTitle: \"Not enough chips\"");
                // Confirming the not-enough-chips dialog opens the pack list, recognised here by
                // one of its packs.
                play.Do("click ButtonConfirm");
                play.WaitFor("ElementLabelPackage: \"Royal Pack 15.00 Lakhs\"");
            }
        }

        [Fact]
        public void SaleMarksItsPackWithTheRibbonAndMoreChips()
        {
            using (var play = new Play())
            {
                play.Lobby();
                play.Do("click ElementButtonGetIAP");
                string list = play.WaitFor("ElementLabelPackage");
                // Cuts the list from the Big Pack entry on, so the checks below look at that pack
                // and the ones after it.
                string bigPack = list.Substring(list.IndexOf("ElementLabelPackage: \"Big Pack"));
                // 2.25 Lakhs is 225,000 chips, the same figure the sale popup shows as 150,000
                // times 1.5.
                Assert.StartsWith("ElementLabelPackage: \"Big Pack 2.25 Lakhs\"", bigPack);
                // The ribbon search is limited to the text before the first ElementSpriteCurrency
                // after Big Pack, so a ribbon further down can't satisfy it.
                Assert.Contains("ElementSaleRibbon", bigPack.Split("ElementSpriteCurrency")[0]);
                Assert.Contains("ElementSpriteBackground: sprite bars_iap_special", bigPack);
            }
        }

        [Fact]
        public void SalePopupAtLoginShowsThePackOnSaleAndBuyNowShowsTheStoresRefusal()
        {
            using (var play = new Play())
            {
                // Logging in by hand lets the test see the popups that follow the guest login.
                play.WaitFor("ButtonGuestLogin");
                play.Do("click ButtonGuestLogin");
                string popup = play.WaitFor("LabelSaleMultiplier: \"x1.5\"");
                Assert.Contains("LabelPrice: \"$ 9.99\"", popup);
                Assert.Contains("LabelRegularCurrency: \"150,000\"", popup);
                // The sale amount is the regular one times the multiplier: 150,000 × 1.5 =
                // 225,000.
                Assert.Contains("LabelSaleCurrency: \"225,000\"", popup);
                // The timer shows just under two hours left; the seconds are matched by pattern
                // because they tick while the test runs.
                Assert.Matches("LabelExpiresTimer: \"1:59:[0-9][0-9]\"", popup);
                play.Do("click ButtonBuyNow");
                // Buy Now goes to the store, whose cancel refuses; the daily reward popup comes up
                // and is closed, and only then is the refusal message looked for.
                play.Do("click CancelButton");
                play.WaitFor("ViewCommonPopupDailyReward");
                play.Do("click ElementButtonCancel");
                play.WaitFor("LabelMessage: \"The store could not be reached. Please try again later.\"");
            }
        }

        [Fact]
        public void BonusCollectsTheServersChipsAndStartsTheTimer()
        {
            using (var play = new Play())
            {
                play.Lobby();
                // The chips are read from the player record before and after, so the amount
                // collected comes from the server and not from a fixed number; e.g. 5000 before
                // and 6000 after gives 1000, which the message must name.
                long before = play.Player("Chips").GetInt64();
                play.Do("click ElementButtonBonus");
                play.WaitFor("LabelTitle: \"Bonus collected\"");
                long collected = play.Player("Chips").GetInt64() - before;
                Assert.True(collected > 0);
                string screen = play.WaitFor("You collected " + collected + " chips!");
                // After collecting, the bonus timer restarts just under an hour.
                Assert.Matches("ElementLabelTimerBonus: \"0:59:[0-9][0-9]\"", screen);
            }
        }

        [Fact]
        public void DailyRewardPopupShowsTheStreakTheChipsAndTheNextReward()
        {
            using (var play = new Play())
            {
                play.LoginAsGuest();
                // A first login is day 1 of the streak; the popup shows today's chips, tomorrow's
                // reward and the bonus label.
                string popup = play.WaitFor("ElementLabelChipsAwarded: \"Chips rewarded: 1000\"");
                Assert.Contains("ElementLabelDays: \"1\"", popup);
                Assert.Contains("ElementLabelTomorrowReward: \"Next reward on day 2: 2K chips\"", popup);
                Assert.Contains("MappedLabelBonus: \"+7500\"", popup);
            }
        }

        [Fact]
        public void SettingsSwitchesKeepTheirStateSoundAcrossARestartAndSupportWritesAMail()
        {
            using (var play = new Play())
            {
                play.Lobby();
                play.Do("click ElementButtonSetting");
                // Sound starts on; waiting for it makes sure the settings popup is open before the
                // switches are clicked.
                play.WaitFor("ElementSwitchSound: sprite switch_on");
                play.Do("click ElementSwitchSound");
                play.Do("click ElementSwitchChat");
                // Tint closes the popup; reopening it shows the switches as the game now holds
                // them.
                play.Do("click ElementButtonTint");
                play.Do("click ElementButtonSetting");
                string settings = play.WaitFor("ElementSwitchSound: sprite switch_off");
                Assert.Contains("ElementSwitchChat: sprite switch_off", settings);
                // Printed collects what the support click prints, which must include a mail link.
                Assert.Contains("mailto:support@", Shop.Shop.Printed(() => play.Do("click ElementButtonSupport")));

                // StartGame restarts the client in the same Play; after logging in again sound is
                // still off but chat is back on, so only the sound setting outlives the restart.
                play.StartGame();
                play.LoginAsGuest();
                play.Do("click ElementButtonSetting");
                settings = play.WaitFor("ElementSwitchSound: sprite switch_off");
                Assert.Contains("ElementSwitchChat: sprite switch_on", settings);
            }
        }

        [Fact]
        public void HowToPlayOpensFromTheLobbyAndFromSettingsAndCloses()
        {
            using (var play = new Play())
            {
                play.Lobby();
                play.Do("click ElementButtonHowToPlay");
                play.WaitFor("ElementButtonGoToTop");
                play.Do("click ElementButtonGoToTop");
                // Do returns what the click caused, including the closed line for the help popup,
                // so the close is checked without a wait.
                Assert.Contains("closed ViewCommonPopupHowToPlay", play.Do("click ElementButtonTint"));
                play.Do("click ElementButtonSetting");
                play.WaitFor("ElementButtonHelp");
                play.Do("click ElementButtonHelp");
                play.WaitFor("ElementButtonGoToTop");
                // The back command closes it the same way when it was opened from settings.
                Assert.Contains("closed ViewCommonPopupHowToPlay", play.Do("back"));
            }
        }

        /// <summary>Joins a Points table and leaves it by the menu; returns the lobby screen after a moment.</summary>
        static string JoinAndLeave(Play play)
        {
            play.Do("click ElementButtonPointsRummy");
            play.WaitFor("ButtonMenu");
            play.Do("click ButtonMenu");
            play.WaitFor("ElementButtonBackToLobby");
            play.Do("click ElementButtonBackToLobby");
            play.WaitFor("LabelConfirm: \"Leave\"");
            play.Do("click ButtonConfirm");
            play.WaitFor("ElementButtonGetIAP");
            // Every click above first waits for its control; this last second gives a popup that
            // follows the return time to appear before show takes the screen.
            play.Game.Wait(1);
            return play.Do("show");
        }

        [Fact]
        public void RatingPopupComesAfterTenLaunchesAndThreeDaysAtATableToLobbyReturnAndOnlyOnce()
        {
            using (var play = new Play())
            {
                // Days can't be waited here: the first use is set back, as a user may in the PlayerPrefs file.
                play.Game.Wait(0.5f);
                // Writes the first-use time three days back as tick text in PlayerPrefs.
                PlayerPrefs.SetString("UniRateFirstUsed", System.DateTime.Now.AddDays(-3).Ticks.ToString());
                // Nine restarts, launches 2 to 10, bring the count to ten together with the first
                // start made by new Play().
                for (int launch = 2; launch <= 10; launch++)
                {
                    play.StartGame();
                }
                play.Lobby();
                // The first return to the lobby once both conditions hold must bring the rating
                // popup.
                JoinAndLeave(play);
                play.WaitFor("ElementButtonLoveNow");
                // Love Now opens a link, seen as [OpenURL] in the printed output, and the popup
                // must be gone afterwards.
                Assert.Contains("[OpenURL]", Shop.Shop.Printed(() => play.Do("click ElementButtonLoveNow")));
                Assert.DoesNotContain("ViewCommonPopupRating", play.Do("show"));
                // The next prompt would come on the third return; a rated game asks no more.
                for (int i = 0; i < 3; i++)
                {
                    // Three more returns cover the one where the next prompt would come, and none
                    // may show the popup.
                    Assert.DoesNotContain("ViewCommonPopupRating", JoinAndLeave(play));
                }
            }
        }

        [Fact]
        public void ServerNoticesShowAsBannerAndPopupWithItsButton()
        {
            using (var play = new Play())
            {
                play.Lobby();
                // A notify command shows as the lobby banner's message.
                play.Server("notify Tournament tonight at nine");
                play.WaitFor("ElementLabelMessage: \"Tournament tonight at nine\"");
                // A popup command carries a link and a button text, and the button must open that
                // link.
                play.Server("popup 7 24 http://localhost/offer Get the offer");
                play.WaitFor("ElementLabelPopupGeneric: \"Get the offer\"");
                Assert.Contains("[OpenURL] http://localhost/offer", Shop.Shop.Printed(() => play.Do("click ElementButtonPopupGeneric")));
            }
        }

        [Fact]
        public void ShutdownNoticeShowsWhenTheLobbyOpensAlsoOnALaterConnection()
        {
            using (var play = new Play())
            {
                play.WaitFor("ButtonGuestLogin");
                // The shutdown notice is set on the server before the login, with a short pause so
                // the command is in place when the client connects.
                play.Server("shutdown");
                Thread.Sleep(300);
                play.Do("click ButtonGuestLogin");
                // The sale's and the day's reward popups of the first login may come first; the notice waits behind them.
                var clock = Stopwatch.StartNew();
                string screen;
                // Loops over the popups shown first for up to 15 seconds; a failing assert reports
                // the current screen as its message.
                while (!(screen = play.Do("show")).Contains("The server will restart soon for maintenance."))
                {
                    Assert.True(clock.Elapsed.TotalSeconds < 15, screen);
                    // The sale popup has its own cancel button; any other screen is taken to be
                    // the daily reward popup and closed by its path.
                    play.Do(screen.Contains("ViewPopupSale") ? "click CancelButton" : "click ViewCommonPopupDailyReward/ElementButtonCancel");
                    play.Game.Wait(0.5f);
                }

                // A new connection forgets the state until the server says it again at the login.
                play.StartGame();
                play.WaitFor("ButtonGuestLogin");
                play.Do("click ButtonGuestLogin");
                play.WaitFor("LabelMessage: \"The server will restart soon for maintenance.\"");
            }
        }
    }
}
