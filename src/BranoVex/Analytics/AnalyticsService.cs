/*
 * Sends each analytics report to GA.API and, when Localytics is enabled in config and its service
 * exists, to the Localytics service as well. Every report except the purchase uses a GA design
 * event, whose name is an AnalyticsConstants entry, optionally joined with ':' and a detail such
 * as a product id, popup count or time bracket, plus an optional numeric value. Initialize must
 * run before anything reaches Localytics, because that is where the service is created, its
 * session started and its logging enabled. Times for game start and game join are grouped into
 * brackets 1 to 5 by GetTimeBrackets.
 */
using CmnTools.Suice;
using BranoVex.Config;
using BranoVex.Purchase;
using BranoVex.State;
using UnityEngine;

namespace BranoVex.Analytics
{
    public class AnalyticsService : InitializeDependency, IAnalyticsService
    {
        private readonly BranoVexConfig config;
        private readonly UnityTaskManager taskManager;

        /// <summary>
        /// Stays null unless Initialize ran with Localytics enabled. Every report method checks
        /// both the flag and null, so earlier reports skip Localytics.
        /// </summary>
        private ILocalyticsService localyticsService;

        [Inject]
        public AnalyticsService(BranoVexConfig config, UnityTaskManager taskManager)
        {
            this.config = config;
            this.taskManager = taskManager;
        }

        /// <summary>
        /// Each call repeats the configuration, creating and starting another Localytics service
        /// when it is enabled.
        /// </summary>
        public void Initialize()
        {
            ConfigureLocalytics();
        }

        private void ConfigureLocalytics()
        {
            if (config.AnalyticsConfig.LocalysticsEnabled)
            {
                // Creates the Android Localytics wrapper, opens a session with the configured API
                // key and turns on its logging.
                localyticsService = new LocalyticsAndroidService(config);
                localyticsService.startSession(config.AnalyticsConfig.Localystics_API_KEY);
                localyticsService.setLoggingEnabled(true);
            }
        }

        /// <summary>
        /// Drives each public reporting method with sample values. The three join times 20, 2.5 and
        /// 10.5 land in brackets 5, 1 and 4, and the purchase cost of 10000 is scaled to 1000000
        /// for GA.
        /// </summary>
        private void TestAllAnalyticsCalls()
        {
            ReportFBConnectStatus(false, 1234);
            ReportFriendsInvitedToGame(10);
            ReportFriendsInvitedToTable(2);
            ReportGameResultsShown();
            ReportGameStarted();
            ReportOpenAppStore("XWZ-893-E23");
            ReportPurchase("Xksdkfjak0kjadflx", "INR", 10000, false, 2, 1, 2000, EnumGameState.OFFLINE);
            ReportRateUsResult(true, 21);
            ReportRateUsResult(false, 18);
            ReportScreenTransition("first screen", "second screen");
            ReportTimeToJoinGame(20);
            ReportTimeToJoinGame(2.5f);
            ReportTimeToJoinGame(10.5f);
            ReportTimeToPurchase("XWZ-893-E23", 12, NetworkReachability.ReachableViaCarrierDataNetwork, AppStorePurchaseResult.SUCCESS);
            ReportTimeToStartGame(6.3f);
            ReportTimeToValidateReceipt(100, NetworkReachability.ReachableViaLocalAreaNetwork);
        }

        /// <summary>
        /// The GA event name carries the type text, for example
        /// "NetworkReachabilityType:ReachableViaCarrierDataNetwork".
        /// </summary>
        public void ReportInternetConnectionType(string type)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.NetworkReachabilityType + ":" + type);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportInternetConnectionType(type);
            }
        }

        public void ReportPurchase(string productId, string currencyCode, float currentCost, bool isFBLoggedIn, int gamesPlayed, int gamesWon, long chipBalance, EnumGameState gameState)
        {
            //Game Analytics
            if (!Debug.isDebugBuild)
            {
                // Business events are skipped in debug builds. The cost is multiplied by 100 and
                // truncated to int, so 2.5 becomes 250 and 0.999 becomes 99.
                GA.API.Business.NewEvent(AnalyticsConstants.PurchaseCompleteEvent + ":" + productId, currencyCode, (int)(currentCost * 100));
            }

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                // Localytics receives the unscaled cost plus the player context, in debug and
                // release builds alike.
                localyticsService.ReportPurchase(productId, currencyCode, currentCost, isFBLoggedIn, gamesPlayed, gamesWon, chipBalance, gameState);
            }
        }

        /// <summary>
        /// The reachability enum's name becomes part of the event name, and the duration is
        /// narrowed from double to float as the value.
        /// </summary>
        public void ReportTimeToValidateReceipt(double totalSeconds, NetworkReachability internetReachability)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.PurchaseRoundtripDelayEvent + ":" + internetReachability, (float)totalSeconds);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportTimeToValidateReceipt(totalSeconds, internetReachability);
            }
        }

        /// <summary>
        /// The event name joins the product id and the purchase result, for example
        /// "TimeToPurchase:XWZ-893-E23:SUCCESS" with value 12. Only Localytics receives the
        /// reachability.
        /// </summary>
        public void ReportTimeToPurchase(string productId, double totalSeconds, NetworkReachability internetReachability, AppStorePurchaseResult successfulPurchase)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.TimeToPurchaseEvent + ":" + productId + ":" + successfulPurchase, (float)totalSeconds);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportTimeToPurchase(productId, totalSeconds, internetReachability, successfulPurchase);
            }
        }

        public void ReportOpenAppStore(string productId)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.OpenAppStoreEvent + ":" + productId);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportOpenAppStore(productId);
            }
        }

        /// <summary>
        /// GA records only the destination screen; Localytics gets both names.
        /// </summary>
        public void ReportScreenTransition(string fromScreenName, string toScreenName)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.ScreenChangeEvent + ":" + toScreenName);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportScreenTransition(fromScreenName, toScreenName);
            }
        }

        /// <summary>
        /// The popup count goes into the event name and the choice becomes the value, so (true, 21)
        /// sends "RateUsResult:21" with value 1.
        /// </summary>
        public void ReportRateUsResult(bool didRateUsNow, int popupCount)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.RateUsResultEvent + ":" + popupCount, didRateUsNow ? 1 : 0);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportRateUsResult(didRateUsNow, popupCount);
            }
        }

        /// <summary>
        /// The ad count goes into the event name and the connection state becomes 1 or 0 as the
        /// value.
        /// </summary>
        public void ReportFBConnectStatus(bool isFBConnected, int fbConnectAdCount)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.FBConnectEvent + ":" + fbConnectAdCount, isFBConnected ? 1 : 0);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportFBConnectStatus(isFBConnected, fbConnectAdCount);
            }
        }

        /// <summary>
        /// GA gets the raw time as the value while Localytics gets its bracket, so 6.3 is sent as
        /// 6.3 to one and as 3 to the other.
        /// </summary>
        public void ReportTimeToStartGame(float time)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.GameStartupTimeEvent, time);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportTimeToStartGame(GetTimeBrackets(time));
            }
        }

        /// <summary>
        /// Both receivers get the bracket rather than the raw time; 10.5 yields the GA event
        /// "TimeToJoinGame:4".
        /// </summary>
        public void ReportTimeToJoinGame(float time)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.TimeToJoinGameEvent + ":" + GetTimeBrackets(time));

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportTimeToJoinGame(GetTimeBrackets(time));
            }
        }

        /// <summary>
        /// Maps a time to brackets 1 to 5 with boundaries at 3, 6, 10 and 15, each lower bound
        /// inclusive: 2.5 gives 1, 6 gives 3, 20 gives 5. Negative times fall in bracket 1, and NaN
        /// fails every comparison and keeps the starting value of 1.
        /// </summary>
        private float GetTimeBrackets(float time)
        {
            float value = 1;
            if (time < 3) value = 1;
            else if (time >= 3 && time < 6) value = 2;
            else if (time >= 6 && time < 10) value = 3;
            else if (time >= 10 && time < 15) value = 4;
            else if (time >= 15) value = 5;

            return value;
        }

        /// <summary>
        /// The count defaults to 1 when omitted and is sent as the event value.
        /// </summary>
        public void ReportFriendsInvitedToTable(int friendsInvited = 1)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.FriendsInvitedToTableEvent, friendsInvited);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportFriendsInvitedToTable(friendsInvited);
            }
        }

        public void ReportFriendsInvitedToGame(int friendsInvited = 1)
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.FriendsInvitedToGameEvent, friendsInvited);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportFriendsInvitedToGame(friendsInvited);
            }
        }

        /// <summary>
        /// Sent as a bare event name with no value.
        /// </summary>
        public void ReportFriendAcceptedInviteToTable()
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.FriendAcceptedInviteToTableEvent);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportFriendAcceptedInviteToTable();
            }
        }

        public void ReportGameStarted()
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.GameStartedEvent);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportGameStarted();
            }
        }

        public void ReportGameResultsShown()
        {
            //Game Analytics
            GA.API.Design.NewEvent(AnalyticsConstants.GameResultsShownEvent);

            //Localytics
            if (config.AnalyticsConfig.LocalysticsEnabled && localyticsService != null)
            {
                localyticsService.ReportGameResultsShown();
            }
        }
    }
}
