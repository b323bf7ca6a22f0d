/*
 * Sits between game code and IAnalyticsService. The methods marked [EventListener] turn dispatched
 * game events into analytics reports: the Unity start event, scene transitions, rate-us results,
 * FB login success and game state updates. The public methods are called directly and pass their
 * arguments straight through. The purchase report is the one path that also reaches IServiceMAT,
 * which gets the revenue and transaction id before the general analytics call is made.
 */
using CmnTools.Suice;
using BranoVex.Analytics.Events;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.GameState.Event;
using BranoVex.Purchase;
using BranoVex.SocialPlatforms.Facebook.Event;
using BranoVex.State;
using UnityEngine;

namespace BranoVex.Analytics
{
    public class AnalyticsManager
    {
        private readonly IServiceMAT serviceMat;
        private readonly IAnalyticsService analytics;

        [Inject]
        public AnalyticsManager(IAnalyticsService service, IServiceMAT serviceMat)
        {
            analytics = service;
            this.serviceMat = serviceMat;
        }

        [EventListener]
        private void OnGameStarted(UnityStartEvent evt)
        {
            // Reports the device's reachability as the enum member's name, for example
            // "ReachableViaLocalAreaNetwork", when the Unity start event arrives.
            analytics.ReportInternetConnectionType(Application.internetReachability.ToString());
        }

        [EventListener]
        private void ReportScreenTransition(SceneTransitionEvent sceneTransition)
        {
            analytics.ReportScreenTransition(sceneTransition.fromScene, sceneTransition.toScene);
        }

        [EventListener]
        private void ReportRateUsResult(EventRate rateUs)
        {
            analytics.ReportRateUsResult(rateUs.rateUsNowClicked, rateUs.rateUsPopupCount);
        }

        [EventListener]
        private void ReportFBConnect(EventFacebookLoginSuccess fbLoginEvent)
        {
            // Always reported as connected with an ad count of 0; no field of the login event is
            // read.
            analytics.ReportFBConnectStatus(true, 0);
        }

        public void ReportPurchase(string productId, string currencyCode, float amount, string transactionId, bool isFBLoggedIn, int gamesPlayed, int gamesWon, long chips, EnumGameState state)
        {
            // The MAT service is called first and is the only receiver of the transaction id; the
            // float amount widens to double for it.
            this.serviceMat.ReportRevenue(productId, amount, currencyCode, transactionId);
            analytics.ReportPurchase(productId, currencyCode, amount, isFBLoggedIn, gamesPlayed, gamesWon, chips, state);
        }

        public void ReportOpenAppStore(string productId)
        {
            analytics.ReportOpenAppStore(productId);
        }

        public void ReportTimeToPurchase(string productId, double totalSeconds, NetworkReachability internetReachability, AppStorePurchaseResult successfulPurchase)
        {
            analytics.ReportTimeToPurchase(productId, totalSeconds, internetReachability, successfulPurchase);
        }

        public void ReportTimeToValidateReceipt(double totalSeconds, NetworkReachability internetReachability)
        {
            analytics.ReportTimeToValidateReceipt(totalSeconds, internetReachability);
        }

        [EventListener]
        private void ReportTimeToStartGame(EventGameStateUpdated stateUpdated)
        {
            // Only updates for which the game has started are reported, using the time since
            // startup that the event carries.
            if (stateUpdated.IsGameStarted())
            {
                analytics.ReportTimeToStartGame(stateUpdated.TimeSinceGameStartup());
            }
        }

        public void ReportTimeToJoinGame(float time)
        {
            analytics.ReportTimeToJoinGame(time);
        }

        public void ReportGameStarted()
        {
            analytics.ReportGameStarted();
        }

        public void ReportGameResultsShown()
        {
            analytics.ReportGameResultsShown();
        }

        public void ReportFriendsInvitedToGame(int friendCount)
        {
            analytics.ReportFriendsInvitedToGame(friendCount);
        }

        public void ReportFriendsInvitedToTable(int friendCount)
        {
            analytics.ReportFriendsInvitedToTable(friendCount);
        }

        public void ReportFriendAcceptedInviteToTable()
        {
            analytics.ReportFriendAcceptedInviteToTable();
        }
    }
}
