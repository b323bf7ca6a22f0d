/*
 * Facebook service that does nothing. Its methods have empty bodies and its properties are never
 * assigned, so IsLoggedIn and HasLoggedInBefore stay false and AccessToken and UserInfo stay null.
 * Callbacks passed to ShowPlayerInviteDialog, PostFeed or PostScreenShot are not called.
 */
using System;
using System.Collections.Generic;


namespace BranoVex.SocialPlatforms.Facebook
{
	public class ServiceFacebookDefault : IServiceFacebook
	{
		public event Action<FacebookPostType, string> OnSuccessfulWallPost;
		public bool IsLoggedIn{get; private set;}

		public string AccessToken{get; private set;}

		public IFacebookUserInfo UserInfo{get; private set;}

		public void Login () { }
		
		public void Logout() { }

		public bool HasLoggedInBefore{get; private set;}

		public bool HasReceivedFBBonus{get; private set;}

		public void ShowPlayerInviteDialog (Action<string, List<string>> onInvited = null) { }

		public void PostFeed (
			FacebookPostType postType, 
		    string title, 
		    string img, 
		    string description, 
		    bool trackPost = false, 
		    Action<string> onSuccess = null,
		    string action = null, 	    
		    Dictionary<string, string[]> properties = null) { }

		public void PublishOpenGraphAction (FbOpenGraphAction openGraphAction) { }
		
		public void PostScreenShot (Action<bool> onPublish) { }
	}
}
