/*
 * Holds the string keys, labels and event names shared by the analytics code. The reporting
 * service builds GA event names by joining one of the event names here with ':' and a detail such
 * as a product id or a count. The fields fall into three groups: attribute keys describing the
 * player, device and purchase, five time range labels, and event names. RateUsPopUpResult and
 * RateUsResultEvent carry the same text.
 */
namespace BranoVex.Analytics
{
    public static class AnalyticsConstants
    {
        /// <summary>
        /// Attribute keys describing the player and session, as opposed to the event names further
        /// down.
        /// </summary>
        public static string CustomerID = "CustomerID";
        public static string CustomerName = "CustomerName";
        public static string IsFBLoggedIn = "FBLoggedIn";
        public static string GamesPlayed = "GamesPlayed";
        public static string GamesWon = "GamesWon";
        public static string ChipBalance = "ChipBalance";
        public static string GameState = "GameState";
        public static string Time = "Time";
        public static string Platform = "Platform";

        /// <summary>
        /// Keys for the device's connection state; the internet connection report prefixes its
        /// event with NetworkReachabilityType.
        /// </summary>
        public static string NetworkReachability = "NetworkReachability";
        public static string NetworkReachabilityType = "NetworkReachabilityType";

        public static string FromScreen = "FromScreen";
        public static string ToScreen = "ToScreen";
        public static string ProductId = "ProductID";
        public static string PurchaseId = "PurchaseID";
        public static string PurchaseStatus = "PurchaseStatus";
        public static string CurrencyCode = "CurrencyCode";
        public static string CurrencyCost = "CurrencyCost";
        public static string RateUsPopUpResult = "RateUsResult";
        public static string RateUsPopUpRateLater = "RateUsPopUpRateLater";
        public static string RateUsPopUpRateNow = "RateUsPopUpRateNow";
        public static string RateUsPopUpCount = "RateUsPopUpCount";
        public static string FBConnected = "FBConnected";
        public static string FBNotConnected = "FBNotConnected";
        public static string FBConnectAdCount = "FBConnectAdCount";
        public static string Friends = "Friends";

        /// <summary>
        /// Text labels for five ascending time ranges, from the lowest "0-3" up to the open-ended
        /// "15+".
        /// </summary>
        public static string TimeTier1 = "0-3";
        public static string TimeTier2 = "4-6";
        public static string TimeTier3 = "7-10";
        public static string TimeTier4 = "10-15";
        public static string TimeTier5 = "15+";

        /// <summary>
        /// Event names. Several reporting methods send these bare, and others append ':' and a
        /// detail, such as "OpenAppStore:" followed by a product id.
        /// </summary>
        public static string OpenAppStoreEvent = "OpenAppStore";
        public static string TimeToPurchaseEvent = "TimeToPurchase";
        public static string PurchaseCompleteEvent = "PurchaseComplete";
        public static string PurchaseRoundtripDelayEvent = "PurchaseRoundtripDelay";
        public static string ScreenChangeEvent = "SceneChange";
        public static string RateUsResultEvent = "RateUsResult";
        public static string FBConnectEvent = "FBConnect";
        public static string GameStartupTimeEvent = "GameStartupTime";
        public static string TimeToJoinGameEvent = "TimeToJoinGame";
        public static string FriendsInvitedToTableEvent = "FriendsInvitedToTable";
        public static string FriendsInvitedToGameEvent = "FriendsInvited";
        public static string FriendAcceptedInviteToTableEvent = "FriendAcceptedInviteToTable";
        public static string GameStartedEvent = "GameStarted";
        public static string GameResultsShownEvent = "GameResults";
    }
} 
