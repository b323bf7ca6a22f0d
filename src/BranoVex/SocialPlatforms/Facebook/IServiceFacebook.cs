/*
 * Wraps Facebook state and sharing: login and logout, the current token and IFacebookUserInfo, an
 * invite dialog, feed posts, Open Graph actions and screenshot posts, plus an event raised after a
 * wall post succeeds.
 */
using System;
using System.Collections.Generic;

namespace BranoVex.SocialPlatforms.Facebook
{
    public interface IServiceFacebook
    {
        event Action<FacebookPostType, string> OnSuccessfulWallPost;

        bool IsLoggedIn { get; }

        string AccessToken { get; }

        IFacebookUserInfo UserInfo { get; }

        void Login();
        void Logout();

        bool HasLoggedInBefore { get; }
        bool HasReceivedFBBonus { get; }

        void ShowPlayerInviteDialog(Action<string, List<string>> onInvited = null);
        /// <summary>
        /// Only postType, title, img and description are required; trackPost defaults to false and
        /// the remaining parameters to null, and onSuccess receives a string.
        /// </summary>
        void PostFeed(FacebookPostType postType, string title, string img, string description, bool trackPost = false, Action<string> onSuccess = null, string action = null, Dictionary<string, string[]> properties = null);
        void PublishOpenGraphAction(FbOpenGraphAction openGraphAction);

        void PostScreenShot(Action<bool> onPublish);
    }
}
