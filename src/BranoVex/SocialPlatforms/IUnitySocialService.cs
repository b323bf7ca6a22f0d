/*
 * Wraps Unity's social platform: login with optional success and failure callbacks, and loading
 * friends as an IUserProfile array.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace BranoVex.SocialPlatforms
{
    public interface IUnitySocialService
    {
        bool IsLoggedIn { get; }
        string UserId { get; }

        void Login(Action OnSuccess = null, Action OnFailure = null);

        void LoadFriends(Action<IUserProfile[]> OnReceivedFriends);
    }
}
