/*
 * Drives Facebook login, invites, feed posts, Open Graph actions and screenshot uploads through
 * the Prime31 plugin, and reports results as events on the global dispatcher. Initialize
 * subscribes to the plugin's session, login-failure and dialog-completion callbacks, so results
 * only arrive after it has run. Invite and feed dialogs park their callbacks in pending fields,
 * and OnSuccessShareDialog later parses the returned URL to decide which one to fire. Each public
 * action broadcasts EventFacebookRequestLogin instead when no session is valid. Server reward
 * packets become localized popups.
 */
using CmnTools.Suice;
using BranoVex.Analytics;
using BranoVex.Config;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Friend.Event;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Views;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.SocialPlatforms.Facebook.Event;
using BranoVex.Util;
using System;
using System.Collections.Generic;
using Calleza.Packets;
using System.Linq;
using Prime31;
using UnityEngine;

namespace BranoVex.SocialPlatforms.Facebook.P31
{
	public class P31ServiceFacebook : InitializeDependency, IServiceFacebook
	{
		public event Action<FacebookPostType, string> OnSuccessfulWallPost;
		
		public class ErrorLoadingFacebookImage : Exception {}
		
		/// <summary>
		/// Prefix of the canvas URL; PostFeed appends the configured game location to it.
		/// </summary>
		private const string GAME_LOCATION = "https://apps.facebook.com/";
		private const string HAS_LOGGED_IN_PREF_KEY = "fb_has_logged_in";
		private const string HAS_RECEIVED_FB_BONUS_KEY = "user_has_fb_bonus";
		
		private const string PARAM_FEED_ID = "feed_id"; 
		
		private readonly Connection connection;
		private readonly IGuiService guiService;
		private readonly GlobalEventDispatcher ged;
		private readonly BranoVexConfig config;
		private readonly AnalyticsManager analyticsManager;
        private bool _facebookSdkInitialized;
		/// <summary>
		/// Set by ShowPlayerInviteDialog and consumed once by OnSuccessShareDialog when the
		/// returned URL lists friend ids.
		/// </summary>
		private Action<string, List<string>> pendingInviteCallback;
		/// <summary>
		/// Set by PostFeed and consumed once by OnSuccessShareDialog when the returned URL lists no
		/// friend ids.
		/// </summary>
		private Action<string> pendingPostCallback;
		
		[Inject]
		public P31ServiceFacebook (IGuiService guiService, BranoVexConfig config, 
			GlobalEventDispatcher ged, Connection connection, AnalyticsManager analyticsManager)
		{
			this.ged = ged;
			this.config = config;
			this.guiService = guiService;
			this.connection = connection;
			this.analyticsManager = analyticsManager;
		}
		
		public bool IsLoggedIn
		{
			get
			{
				return FacebookCombo.isSessionValid();
			}
		}

		public string AccessToken
		{
			get
			{
			    // Reads the plugin's current token on every access, unlike UserInfo.AccessToken,
			    // which is captured when the profile loads.
			    return global::Facebook.instance.accessToken;
			}
		}
		
		/// <summary>
		/// Null until a profile fetch after login succeeds; GeneratePostId reads its Id.
		/// </summary>
		public IFacebookUserInfo UserInfo
		{
			get;
			private set;
		}

		public void Initialize()
		{
			FacebookCombo.init();
			// Both a newly opened session and an already valid one in Login lead here, so the
			// profile is always loaded by one path.
			FacebookManager.sessionOpenedEvent += OnFacebookLoginSuccess;
			FacebookManager.loginFailedEvent += OnFacebookLoginFail;
			// Invite and share dialogs both complete through this one callback, which is why
			// OnSuccessShareDialog must tell them apart.
			FacebookManager.dialogCompletedWithUrlEvent += OnSuccessShareDialog;
		}
		
		public void Logout()
		{
			FacebookCombo.logout();	
		}

		public bool HasReceivedFBBonus
		{
			get
			{
				// No stored value, or any value other than 1, counts as not received.
				return PlayerPrefs.GetInt(HAS_RECEIVED_FB_BONUS_KEY, 0) == 1;
			}
			private set
			{
				// Assigning false does nothing, so the flag can be set but not cleared here.
				if(value) {
					Debug.Log("Has Received FB Bonus");
					PlayerPrefs.SetInt(HAS_RECEIVED_FB_BONUS_KEY, 1);
				}
			}
		}
		
		public bool HasLoggedInBefore
		{
			get
			{
				// Only checks that the key exists, so any stored value counts as having logged in.
				return PlayerPrefs.HasKey(HAS_LOGGED_IN_PREF_KEY);
			}
			
			set
			{
				if(value) {
					Debug.Log("Has Logged In Before");
					PlayerPrefs.SetInt(HAS_LOGGED_IN_PREF_KEY, 1);
				}
			}
		}


		[PacketListener]
		private void OnReceiveFBBonus(SM_CONNECT_TO_FACEBOOK_REWARD packet) {
			// Records the bonus in PlayerPrefs first, then shows the reward amount from the packet
			// in a localized popup.
			HasReceivedFBBonus = true;
			
			guiService.ShowGenericPopup(new PopupCommonMessageData {
				Message = GameDataKey.P31ServiceFacebook_FBBonus_Message.ToLocalizationText(packet.reward),
				Title = GameDataKey.P31ServiceFacebook_Generic_MessageTitle.ToLocalizationText(),
				ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText(),
				Closable = true
			});	
		}

		[PacketListener]
		private void OnReceiveFBInviteReponse(SM_FB_INVITE_RESPONSE packet) {
			guiService.ShowGenericPopup(new PopupCommonMessageData {
				Message = GameDataKey.P31ServiceFacebook_FBInviteBonus_Message.ToLocalizationText(packet.chipsReward),
				Title = GameDataKey.P31ServiceFacebook_Generic_MessageTitle.ToLocalizationText(),
				ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText(),
				Closable = true
			});
		}
		
		[PacketListener]
		private void OnReceiveFBRewardForInviteFriend(SM_REWARD_FOR_INVITED_FRIEND packet)
		{
			// The message is filled with the invited friend's name and the reward amount from the
			// packet.
			guiService.ShowGenericPopup(new PopupCommonMessageData {
				Message = GameDataKey.P31ServiceFacebook_FBRewardBonus_Message.ToLocalizationText(packet.name, packet.reward),
				Title = GameDataKey.P31ServiceFacebook_Generic_MessageTitle.ToLocalizationText(),
				ConfirmButton = GameDataKey.ButtonOk.ToLocalizationText(),
				Closable = true
			});
		}
		
		public void Login ()
		{
			// With a valid session no dialog is needed, so the profile is fetched at once.
			// Otherwise the result arrives later through sessionOpenedEvent or loginFailedEvent.
			if(IsLoggedIn) {
				OnFacebookLoginSuccess();
			} else {
				FacebookAndroid.loginWithPublishPermissions(config.FacebookConfig.Permissions);
			}
		}
		
		private void OnFacebookLoginSuccess()
		{
			// The profile fetch is asynchronous. UserInfo is set only when it returns without
			// error. A fetch error is reported as a login failure even though the session opened.
			global::Facebook.instance.getMe((error, meResult) => 
			                        {
				if(string.IsNullOrEmpty(error)){
	                UserInfo = new P31FacebookUserInfo(meResult, FacebookCombo.getAccessToken());
	                ged.BroadcastEvent(new EventFacebookLoginSuccess { LoggedInUserInfo = UserInfo});
				} else {
					ged.BroadcastEvent(new EventFacebookLoginFail { ErrorMessage = error });
				}
			});
		}
		
		private void OnFacebookLoginFail(P31Error error)
		{
			// Plugin login failures map to the same event as profile fetch errors.
			ged.BroadcastEvent(new EventFacebookLoginFail { ErrorMessage = error.message });
		}
		
		public void ShowPlayerInviteDialog(Action<string, List<string>> onInvited = null)
		{
			if(IsLoggedIn) {
				// The app_non_users filter limits the request dialog to friends who don't use the
				// app yet.
				var parameters = new Dictionary<string, string>() {{"title", config.FacebookConfig.InviteTitle}, 
					{"message", config.FacebookConfig.InviteMessage}, {"filters", "app_non_users"}};
				// Opening a second dialog before the first completes replaces this callback.
				pendingInviteCallback = onInvited;
				FacebookCombo.showDialog("apprequests", parameters);
			} else {
				ged.BroadcastEvent(new EventFacebookRequestLogin());
			}
		}

		public void PostFeed (
			FacebookPostType postType, 
		    string title, 
		    string img, 
		    string description, 
		    bool trackPost = false, 
		    Action<string> onSuccess = null,
		    string action = null, 	    
		    Dictionary<string, string[]> properties = null)
		{
			if(IsLoggedIn) {
				
				var link = string.Format("{0}?feed_type={1}", GAME_LOCATION + config.FacebookConfig.GameLocation, postType);
				var postId = string.Empty;
				
				// Tracking appends a feed_id built from the user id and the current ticks, e.g.
				// "...&feed_id=123_<ticks>", so UserInfo must already be set.
				if(trackPost) {
					postId = GeneratePostId();
					link = string.Format("{0}&{1}={2}", link, PARAM_FEED_ID, postId);
				}

				Debug.Log("Posting feed " + postType + " " + link);
				
				EnableUI(false);

				
				// The same link serves as both the post link and the action link. The picture URL
				// is the configured image location plus img.
				var data = new Dictionary<string, object>()
				{{"link", link},
				{"name", config.FacebookConfig.InviteTitle}, 
				{"caption", title},
				{"description", description},
				{"picture", config.FacebookConfig.ImagesLocation + img},
				{"actionName", action},
				{"actionLink", link}};
				// Stored before the dialog opens so OnSuccessShareDialog can find it when the
				// plugin reports back.
				pendingPostCallback = onSuccess;
				FacebookCombo.showFacebookShareDialog(data);
			} else {
				ged.BroadcastEvent(new EventFacebookRequestLogin());	
			}
		}
		
		
		private void OnSuccessShareDialog(string url)
		{
			Debug.Log("Connected Share URL: " + url);
			
			// Takes the query after the first '?'. With no '?', IndexOf gives -1 and the whole URL
			// is split.
			var queryParameters = url.Substring(url.IndexOf('?') + 1).Split('&');

			var idList = new List<long>();

			string invitationId = String.Empty;
			foreach(string parameter in queryParameters)
			{
				var split = parameter.Split('=');
				var key = split[0];
				var value = split[1];
					 
				// Keys match by prefix, so indexed forms such as to[0] or to%5B0%5D also count as
				// recipients.
				if(key.StartsWith("request")) {
					invitationId = value;
					Debug.Log("Invite Friends Request:" + invitationId);

				} else if(key.StartsWith("to")) {
					idList.Add(long.Parse(value));
				} else {
					Debug.Log("Unhandled Key for Share Dialog: " + key);
				}
			}

			// Example: "?request=55&to=101&to=102" sends 101 and 102 to the server and gives the
			// invite callback "55" and ["101","102"]. With no "to" keys it is treated as a feed
			// share, and the post callback gets the request value.
			if(idList.Count == 0) {
				ReportWallPost(FacebookPostType.OTHER, invitationId);
				// Copy and clear before invoking. The callback then fires at most once, and a
				// callback that starts a new post can register its own without it being wiped.
				var postCallback = pendingPostCallback;
				pendingPostCallback = null;
				if(postCallback != null) {
					postCallback(invitationId);
				}
			} else {
				SendServerFacebookFriendInviteInfo(idList.ToArray());
				// Same copy-and-clear order as the post branch.
				var inviteCallback = pendingInviteCallback;
				pendingInviteCallback = null;
				if(inviteCallback != null) {
					inviteCallback(invitationId, idList.Select(id => id.ToString()).ToList());
				}
			}
		}
		
		private void SendServerFacebookFriendInviteInfo (params long[] invitedFriendIds)
		{
				// Sends the invited ids to the server, then tells listeners and analytics how many
				// were invited.
				var request = new CM_FB_INVITES_REQUEST();
				request.invitedFbFriendIds = invitedFriendIds;
				connection.SendPacket(request);
				
				ged.BroadcastEvent(new EventFBInviteFriend { CountInviteFriend =  invitedFriendIds.Length});
				analyticsManager.ReportFriendsInvitedToGame(invitedFriendIds.Count());
		}

		public void PublishOpenGraphAction (FbOpenGraphAction openGraphAction)
		{
			if(IsLoggedIn) {
				
				Debug.Log("Publishing OG " + openGraphAction);
				var param = new Dictionary<string,object>();
				// The object URL is keyed by the object type name. E.g. location "og/", action A,
				// object O and param "p" give "og/A_O_p.html".
				param[openGraphAction.ObjectType.ToString()] = string.Format("{0}{1}_{2}_{3}.html",
					config.FacebookConfig.OpenGraphObjectsLocation, openGraphAction.ActionType, 
					openGraphAction.ObjectType, openGraphAction.Param);
					     
				// Posts to the game's namespaced action, e.g. "/me/mygame:A"; the result is only
				// logged.
				var url = string.Format ("/me/{0}:{1}", config.FacebookConfig.GameLocation, openGraphAction.ActionType);
				global::Facebook.instance.post (url,  param , (error, response) => {
					if(!string.IsNullOrEmpty(error)){
						Debug.Log("Error while publishing OG " + openGraphAction + " error: " + error);
					} else {
						Debug.Log("Published OG " + openGraphAction);
					}
				});
			} else {
				ged.BroadcastEvent(new EventFacebookRequestLogin());
			}
		}
		
		public void PostScreenShot (Action<bool> onPublish)
		{
			if(IsLoggedIn) {
		       // The texture is destroyed right after encoding because only the PNG bytes are
		       // uploaded.
		       var screenshot = UnityHelper.TakeScreenshot();
		       var data = screenshot.EncodeToPNG();
		       UnityEngine.Object.Destroy(screenshot);
		        
		       var uploadForm = new WWWForm();
		       uploadForm.AddBinaryData("image", data, "TempScreenshotForFacebook.png");
			
				global::Facebook.instance.postImage(data, config.FacebookConfig.PostScreenShotMessage, 
				    (error, obj) => {
						// This runs for every result; an empty error means the upload succeeded.
						if(string.IsNullOrEmpty(error)) {
							if(onPublish != null) {
								onPublish(true);
							}
						} else {
							// A failure is broadcast and also passed to onPublish, while success
							// only calls onPublish.
							ged.BroadcastEvent(new EventFacebookPostScreenshotFailed {Error = error});
							if(onPublish != null) {
								onPublish(false);
							}
						}
					});
				
			} else {

				ged.BroadcastEvent(new EventFacebookRequestLogin());	
			}
		}
		
		private string GeneratePostId()
		{
			// Example: user id 123 gives "123_" followed by DateTime.Now.Ticks.
			return UserInfo.Id + "_" + DateTime.Now.Ticks;
		}
		
		private void ReportWallPost (FacebookPostType postType, string postId)
		{
		}
		
		private void EnableUI (bool enable)
		{
		}
	}
}
