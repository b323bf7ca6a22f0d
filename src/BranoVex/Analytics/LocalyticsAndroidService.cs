/*
 * Android analytics backend that forwards every call to the static LocalyticsAndroid bridge. The
 * lower-case methods pass their arguments straight through. Each Report method builds a dictionary
 * of string attributes under AnalyticsConstants keys and tags one named event with it. Initialize
 * opens the session with the API key read from the injected config at that moment. Numbers, bools
 * and enums are sent as their ToString text.
 */
using CmnTools.Suice;
using BranoVex.Config;
using BranoVex.Purchase;
using BranoVex.State;
using System.Collections.Generic;
using UnityEngine;

namespace BranoVex.Analytics
{
    public class LocalyticsAndroidService : InitializeDependency, IAnalyticsService, ILocalyticsService
    {
        #region Dependendencies

        /// <summary>
        /// Set at construction and read only when Initialize starts the session.
        /// </summary>
        private readonly BranoVexConfig config;

        #endregion

        private List<string> emptyList = new List<string>();

        public LocalyticsAndroidService(BranoVexConfig config)
        {
            this.config = config;
        }

        public void Initialize()
        {
            startSession(config.AnalyticsConfig.Localystics_API_KEY);
        }

        public void setLoggingEnabled(bool shouldEnable)
        {
            LocalyticsAndroid.setLoggingEnabled(shouldEnable);
        }

        /// <summary>
        /// Initialize uses this overload, without custom dimensions.
        /// </summary>
        public void startSession(string apiKey)
        {
            LocalyticsAndroid.startSession(apiKey);
        }

        public void startSession(string apiKey, string[] customDimensions)
        {
            LocalyticsAndroid.startSession(apiKey, customDimensions);
        }

        public void tagEvent(string eventName)
        {
            LocalyticsAndroid.tagEvent(eventName);
        }

        public void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
        {
            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }

        /// <summary>
        /// customerValueIncrease is passed through untouched; ReportPurchase supplies it in
        /// hundredths of the cost.
        /// </summary>
        public void tagEventWithAttributesAndReportAttributes(string eventName, Dictionary<string, string> attributes,
                                                              List<string> reportAttributes,
                                                              long customerValueIncrease)
        {
            LocalyticsAndroid.tagEventWithAttributesAndReportAttributes(eventName, attributes, reportAttributes,
                                                                        customerValueIncrease);
        }

        public void setCustomerData(string key, string value)
        {
            LocalyticsAndroid.setCustomerData(key, value);
        }

        public void setProfileAttribute(string key, string value)
        {
            LocalyticsAndroid.setProfileAttribute(key, value);
        }

        public void tagScreen(string screenName)
        {
            // Null or empty screen names are dropped without tagging anything.
            if (!string.IsNullOrEmpty(screenName))
            {
                LocalyticsAndroid.tagScreen(screenName);
            }
        }

        public void ReportPurchase(string productId, string currencyCode, float currentCost, bool isFBLoggedIn, int gamesPlayed,
                                   int gamesWon, long chipBalance, EnumGameState gameState)
        {
            // Debug builds log a warning and return, so no purchase data is sent from them.
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Debug build will not report Purchase data");
                return;
            }

            string eventName = AnalyticsConstants.PurchaseCompleteEvent;

            // Dictionary.Add throws ArgumentException on a repeated key, so the AnalyticsConstants
            // keys added here must all differ.
            var attributes = new Dictionary<string, string>();
            attributes.Add(AnalyticsConstants.PurchaseId, productId);
            attributes.Add(AnalyticsConstants.CurrencyCode, currencyCode);
            // float.ToString uses the current culture, so the decimal separator in this value
            // depends on the device locale.
            attributes.Add(AnalyticsConstants.CurrencyCost, currentCost.ToString());
            attributes.Add(AnalyticsConstants.IsFBLoggedIn, isFBLoggedIn.ToString());
            attributes.Add(AnalyticsConstants.GamesPlayed, gamesPlayed.ToString());
            attributes.Add(AnalyticsConstants.GamesWon, gamesWon.ToString());
            attributes.Add(AnalyticsConstants.ChipBalance, chipBalance.ToString());
            attributes.Add(AnalyticsConstants.GameState, gameState.ToString());

            // Every attribute key is also passed as a report attribute.
            List<string> reportAttributes = new List<string>(attributes.Keys);
            // The customer value is the cost in hundredths: 2.5f becomes 250, and the long cast
            // drops any fraction left after the multiplication.
            LocalyticsAndroid.tagEventWithAttributesAndReportAttributes(eventName, attributes, reportAttributes,
                                                                        (long)(currentCost * 100f));

        }

        public void ReportTimeToValidateReceipt(double totalSeconds, NetworkReachability internetReachability)
        {
            string eventName = AnalyticsConstants.PurchaseRoundtripDelayEvent;

            var attributes = new Dictionary<string, string>();
            attributes.Add(AnalyticsConstants.Time, totalSeconds.ToString());
            attributes.Add(AnalyticsConstants.NetworkReachability, internetReachability.ToString());

            // The seconds value is sent in its default double text form, with no rounding.
            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }

        public void ReportTimeToPurchase(string productId, double totalSeconds, NetworkReachability internetReachability,
                                         AppStorePurchaseResult successfulPurchase)
        {
            string eventName = AnalyticsConstants.TimeToPurchaseEvent;

            var attributes = new Dictionary<string, string>();
            attributes.Add(AnalyticsConstants.ProductId, productId);
            attributes.Add(AnalyticsConstants.Time, totalSeconds.ToString());
            attributes.Add(AnalyticsConstants.NetworkReachability, internetReachability.ToString());
            // The purchase status is sent as the enum member's name.
            attributes.Add(AnalyticsConstants.PurchaseStatus, successfulPurchase.ToString());

            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }

        public void ReportOpenAppStore(string productId)
        {
            string eventName = AnalyticsConstants.OpenAppStoreEvent;

            var attributes = new Dictionary<string, string>();
            // productId must not be null; calling ToString on it would throw before any event is
            // sent.
            attributes.Add(AnalyticsConstants.ProductId, productId.ToString());
            attributes.Add(AnalyticsConstants.Platform, Application.platform.ToString());

            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }

        public void ReportScreenTransition(string fromScreen, string toScreen)
        {
            string eventName = AnalyticsConstants.ScreenChangeEvent;

            var attributes = new Dictionary<string, string>();
            attributes.Add(AnalyticsConstants.FromScreen, fromScreen);
            attributes.Add(AnalyticsConstants.ToScreen, toScreen);

            // This tags the transition event and then the destination screen. The second call goes
            // straight to the bridge, so an empty toScreen is not filtered out as it would be by
            // tagScreen.
            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
            LocalyticsAndroid.tagScreen(toScreen);
        }

        public void ReportRateUsResult(bool didRateUsNow, int popupCounter)
        {
            string eventName = AnalyticsConstants.RateUsResultEvent;
            var attributes = new Dictionary<string, string>();
            // The result attribute holds one of two constant values, rate now or rate later, and
            // the popup count is sent alongside it.
            if (didRateUsNow)
            {
                attributes.Add(AnalyticsConstants.RateUsPopUpResult, AnalyticsConstants.RateUsPopUpRateNow);
            }
            else
            {
                attributes.Add(AnalyticsConstants.RateUsPopUpResult, AnalyticsConstants.RateUsPopUpRateLater);
            }
            attributes.Add(AnalyticsConstants.RateUsPopUpCount, popupCounter.ToString());

            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }

        public void ReportFBConnectStatus(bool isFBConnected, int fbConnectAdCount)
        {
            string eventName = AnalyticsConstants.FBConnectEvent;
            var attributes = new Dictionary<string, string>();
            // The connection state is sent as the bool's text, True or False, with the ad count as
            // decimal text.
            attributes.Add(AnalyticsConstants.FBConnected, isFBConnected.ToString());
            attributes.Add(AnalyticsConstants.FBConnectAdCount, fbConnectAdCount.ToString());

            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes); 
        }

        public void ReportTimeToStartGame(float timeBracketCode)
        {
            string eventName = AnalyticsConstants.GameStartupTimeEvent;
            var attributes = new Dictionary<string, string>();

            string timeBracket = string.Empty;

            // The cast truncates toward zero, so 2.9 selects tier 2 and 0.5 falls to the default.
            // Codes outside 1 to 5 log a warning and still send the event with an empty Time
            // attribute.
            switch ((int)timeBracketCode)
            {
                case 1:
                    timeBracket = AnalyticsConstants.TimeTier1;
                    break;
                case 2:
                    timeBracket = AnalyticsConstants.TimeTier2;
                    break;
                case 3:
                    timeBracket = AnalyticsConstants.TimeTier3;
                    break;
                case 4:
                    timeBracket = AnalyticsConstants.TimeTier4;
                    break;
                case 5:
                    timeBracket = AnalyticsConstants.TimeTier5;
                    break;
                default:
                    Debug.LogWarning("[ReportTimeToStartGame] Not a valid time code: " + timeBracketCode);
                    break;
            }

            attributes.Add(AnalyticsConstants.Time, timeBracket);
            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes); 
        }

        public void ReportTimeToJoinGame(float timeBracketCode)
        {
            string eventName = AnalyticsConstants.TimeToJoinGameEvent;
            var attributes = new Dictionary<string, string>();

            string timeBracket = string.Empty;

            // Uses the same bracket mapping as ReportTimeToStartGame: the code is truncated to an
            // int, tiers run from 1 to 5, and anything else logs a warning and sends an empty Time
            // value.
            switch ((int)timeBracketCode)
            {
                case 1:
                    timeBracket = AnalyticsConstants.TimeTier1;
                    break;
                case 2:
                    timeBracket = AnalyticsConstants.TimeTier2;
                    break;
                case 3:
                    timeBracket = AnalyticsConstants.TimeTier3;
                    break;
                case 4:
                    timeBracket = AnalyticsConstants.TimeTier4;
                    break;
                case 5:
                    timeBracket = AnalyticsConstants.TimeTier5;
                    break;
                default:
                    Debug.LogWarning("[ReportTimeToJoinGame] Not a valid time code: " + timeBracketCode);
                    break;
            }

            attributes.Add(AnalyticsConstants.Time, timeBracket);
            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes); 
        }

        /// <summary>
        /// Called without an argument, this reports a single invited friend.
        /// </summary>
        public void ReportFriendsInvitedToTable(int friendsInvited = 1)
        {
            string eventName = AnalyticsConstants.FriendsInvitedToTableEvent;
            var attributes = new Dictionary<string, string>();

            // The count is sent as text, with no check on zero or negative values.
            attributes.Add(AnalyticsConstants.Friends, friendsInvited.ToString());

            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }

        public void ReportFriendsInvitedToGame(int friendsInvited)
        {
            string eventName = AnalyticsConstants.FriendsInvitedToGameEvent;
            var attributes = new Dictionary<string, string>();

            attributes.Add(AnalyticsConstants.Friends, friendsInvited.ToString());

            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }

        public void ReportFriendAcceptedInviteToTable()
        {
            string eventName = AnalyticsConstants.FriendAcceptedInviteToTableEvent;

            // Events without attributes are tagged by name alone.
            LocalyticsAndroid.tagEvent(eventName);
        }

        public void ReportGameStarted()
        {
            string eventName = AnalyticsConstants.GameStartedEvent;

            LocalyticsAndroid.tagEvent(eventName);
        }

        public void ReportGameResultsShown()
        {
            string eventName = AnalyticsConstants.GameResultsShownEvent;

            LocalyticsAndroid.tagEvent(eventName);
        }

        public void ReportInternetConnectionType(string type)
        {
            // The event name reuses the NetworkReachability constant that other methods use as an
            // attribute key; the type string is sent unchanged.
            string eventName = AnalyticsConstants.NetworkReachability;
            var attributes = new Dictionary<string, string>();

            attributes.Add(AnalyticsConstants.NetworkReachabilityType, type);

            LocalyticsAndroid.tagEventWithAttributes(eventName, attributes);
        }
    }
}
