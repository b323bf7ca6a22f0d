/*
 * Base class over Unity's static Social API for login state, friends, achievements, scores and
 * leaderboards. Most members call the abstract Activate before forwarding, so subclass setup runs
 * ahead of each Social call. Results come back through the callbacks passed in.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BranoVex.SocialPlatforms
{
	public abstract class UnitySocialService {

		public bool IsLoggedIn{
			get {
			Activate();
			return Social.localUser.authenticated;
			}
		}

		public string UserId{
			get {
			Activate();
			return Social.localUser.id;
			}
		}

		protected void LoadUsers (string[] userIDs, Action<IUserProfile[]> callback)
		{
			Social.LoadUsers(userIDs, callback);
		}

		protected void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Activate();
			Social.ReportProgress(achievementID, progress, callback);
		}

		protected void LoadAchievementDescriptions (Action<IAchievementDescription[]> callback)
		{
			Activate();
			Social.LoadAchievementDescriptions(callback);
		}

		protected void ReportScore (long score, string board, Action<bool> callback)
		{
			Activate();
			Social.ReportScore(score, board, callback);
		}

		protected void ShowAchievementsUI ()
		{
			Activate();
			Social.ShowAchievementsUI();
		}

		protected void ShowLeaderboardUI ()
		{
			Activate();
			Social.ShowLeaderboardUI();
		}

		protected void Authenticate (Action<bool> callback)
		{
			Activate();
			Social.localUser.Authenticate(callback);
		}

		protected void LoadFriends (Action<bool> callback)
		{
			Activate();
			Social.localUser.LoadFriends(callback);
		}

		/// <summary>
		/// Called at the start of nearly every member, so it runs many times and must cope with
		/// being repeated.
		/// </summary>
		protected abstract void Activate();

	}


}
