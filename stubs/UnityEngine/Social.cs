// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a device with no game-services
// account signed in, so sign-in and reports fail and lists come back empty.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
    }

    public interface IAchievementDescription
    {
        string id { get; }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public string id { get { return "0"; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void LoadFriends(Action<bool> callback) { callback(false); }
        }

        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback(new IUserProfile[0]); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback(new IAchievementDescription[0]); }
        public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public static void ShowAchievementsUI() { Debug.Log("[Social] ShowAchievementsUI: not signed in"); }
        public static void ShowLeaderboardUI() { Debug.Log("[Social] ShowLeaderboardUI: not signed in"); }
    }
}
