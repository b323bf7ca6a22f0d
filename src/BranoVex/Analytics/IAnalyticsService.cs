/*
 * Declares reporting calls for purchases, store and receipt timing, screen changes, rate-us
 * prompts, Facebook status, invites, game start and results, and connection type; each
 * implementation decides where a report goes.
 */
using BranoVex.Purchase;
using BranoVex.State;
using UnityEngine;
namespace BranoVex.Analytics
{
	public interface IAnalyticsService
	{
		/// <summary>
		/// Takes the price and currency with the player's counts, a long chip balance and the
		/// current game state.
		/// </summary>
		void ReportPurchase(string productId, string currencyCode, float currentCost, bool isFBLoggedIn, int gamesPlayed, int gamesWon, long chipBalance, EnumGameState gameState);
		void ReportTimeToValidateReceipt(double totalSeconds, NetworkReachability internetReachability);
		/// <summary>
		/// Pairs the elapsed seconds with network reachability and the store's purchase result.
		/// </summary>
		void ReportTimeToPurchase(string productId, double totalSeconds, NetworkReachability internetReachability, AppStorePurchaseResult successfulPurchase);
		void ReportOpenAppStore(string productId);
		void ReportScreenTransition(string fromScreenName, string toScreenName);
		void ReportRateUsResult(bool didRateUsNow, int popupCount);
		void ReportFBConnectStatus(bool isFBConnected, int fbConnectAdCount);
		void ReportTimeToStartGame(float time);
		void ReportTimeToJoinGame(float time);
		void ReportFriendsInvitedToGame(int friendsInvited);
		/// <summary>
		/// friendsInvited is 1 when a caller leaves it out.
		/// </summary>
		void ReportFriendsInvitedToTable(int friendsInvited = 1);
		void ReportFriendAcceptedInviteToTable();
		void ReportGameStarted();
		void ReportGameResultsShown();
		void ReportInternetConnectionType(string type);
	}
}
