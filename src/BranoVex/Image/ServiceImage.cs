/*
 * Supplies profile textures to callers through callbacks. Players with no Facebook id, or a user
 * who is not logged in, get a bundled default image; everyone else gets pictures fetched from the
 * Facebook Graph API. Fetches go through the task manager, first at the small size and then at the
 * large one, so a callback can fire twice. Initialize must run before any request, because it
 * creates the default texture container.
 */
using System;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Views;
using BranoVex.Localization;
using BranoVex.SocialPlatforms.Facebook;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Image
{
    [Singleton]
    public class ServiceImage : GameData, InitializeDependency, IServiceImage
    {

        /// <summary>
        /// Zero marks a player with no Facebook id; GetFacebookImage rejects any id that is not
        /// above it.
        /// </summary>
        private const long NO_FACEBOOK_ID = 0;
        private const string FB_GRAPH_URL = "http://graph.facebook.com/{0}/picture?height={1}&width={1}&type=normal";
        private readonly UnityTaskManager taskManager;
        private readonly IServiceFacebook facebookService;

        private DataContainer<Texture> profileImage;

        [Inject]
        public ServiceImage(UnityTaskManager taskManager, IServiceFacebook facebookService, IMappedGameDataManager mappedGameDataManager, ILocalizationManager localizationManager) : base(mappedGameDataManager, localizationManager)
        {
            this.taskManager = taskManager;
            this.facebookService = facebookService;
        }

        public void Initialize()
        {
            GetDefaultImage();
        }
        
        #region IServiceImage Override methods

        /// <summary>
        /// For id 0 the callback runs at once with the default texture. Otherwise it runs later,
        /// once for each size that loads.
        /// </summary>
        public void GetGamePlayerProfileImage(Action<Texture> target, long facebookId = NO_FACEBOOK_ID)
        {
            if (facebookId == NO_FACEBOOK_ID)
            {
                target(profileImage.Data);
            }
            else
            {
                LoadFacebookImage(facebookId, target);
            }

        }

        public void GetMyProfileImage(Action<Texture> target)
        {
            if (!facebookService.IsLoggedIn)
            {
                target(profileImage.Data);
            } 
            else
            {
                LoadFacebookImage(facebookService.UserInfo.Id, target);
            }
        }

        private void GetDefaultImage()
        {
            profileImage = CreateTextureContainer(GameDataKey.DefaultPlayerImage);
        }

        #endregion

        #region Facebook Image 

        /// <summary>
        /// The large picture is requested only after the small one arrives. If the small load
        /// returns no data, neither the callback nor the large request happens.
        /// </summary>
        private void LoadFacebookImage(long facebookId, Action<Texture> onTextureLoaded)
        {
            GetFacebookImage(facebookId, FacebookImageSize.SMALL, texture => {

                // Send the small icon first
                onTextureLoaded(texture);

                // Load the large version
                GetFacebookImage(facebookId, FacebookImageSize.LARGE, onTextureLoaded);


            });
        }

        private void GetFacebookImage(long facebookId, FacebookImageSize imageSize, Action<Texture> onTextureLoaded)
        {
            Preconditions.CheckArgument(facebookId > NO_FACEBOOK_ID, "Must provide valid facebook id, long value greater than zero!");
            // The pixel size taken from the enum fills both the height and the width slots of the
            // URL.
            var fbImageUrl = string.Format(FB_GRAPH_URL, facebookId, (int)imageSize);
            taskManager.LoadWWW(string.Format(FB_GRAPH_URL, facebookId, (int)imageSize), www => {

                // An empty response counts as a failure: it is logged with the request error and
                // the callback is not called.
                if (www.size > 0)
                {
                    onTextureLoaded(www.texture);
                }
                else
                {
                    Debug.LogError("Failed to load Facebook Image, url: " + fbImageUrl + " error: " + www.error);
                }
            });
        }
        #endregion

    }
    
}
