// Stand-in for Prime31's Facebook graph client (global Facebook, FacebookMeResult): a local sign-in service,
// no network. Login succeeds unless LoginSucceeds is false (default from env RUMMY_FACEBOOK_LOGIN=fail);
// "me" is the local test user below, and the apprequests dialog invites the friends of FriendIds.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class Facebook
{
	public static bool LoginSucceeds = Environment.GetEnvironmentVariable("RUMMY_FACEBOOK_LOGIN") != "fail";
	public static string TestUserId = "100000000000001";
	public static string TestUserFirstName = "Test";
	public static string TestUserLastName = "Player";
	public static readonly List<string> FriendIds = new List<string> { "100000000000002", "100000000000003", "100000000000004" };

	private static readonly Facebook _instance = new Facebook();
	private int lastGraphId;

	public static Facebook instance
	{
		get { return _instance; }
	}

	/// <summary>Null while no session is open.</summary>
	public string accessToken { get; set; }

	public void getMe(Action<string, FacebookMeResult> completionHandler)
	{
		Debug.Log("[Facebook] graph request: me");
		AbstractManager.Post(() =>
		{
			if (accessToken == null)
			{
				completionHandler("no open session", null);
				return;
			}
			// The profile is fixed: gender and email come back empty, where a real graph request
			// returns the signed-in user's data.
			completionHandler(null, new FacebookMeResult
			{
				id = TestUserId,
				name = TestUserFirstName + " " + TestUserLastName,
				first_name = TestUserFirstName,
				last_name = TestUserLastName,
				username = (TestUserFirstName + "." + TestUserLastName).ToLowerInvariant(),
				gender = "",
				email = ""
			});
		});
	}

	public void post(string path, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		Debug.Log("[Facebook] graph post: " + path);
		AnswerGraphPost(completionHandler);
	}

	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		Debug.Log("[Facebook] graph post image: " + (image == null ? 0 : image.Length) + " bytes, \"" + message + "\"");
		AnswerGraphPost(completionHandler);
	}

	private void AnswerGraphPost(Action<string, object> completionHandler)
	{
		AbstractManager.Post(() =>
		{
			if (accessToken == null)
			{
				completionHandler("no open session", null);
			}
			else
			{
				completionHandler(null, new Dictionary<string, object> { { "id", TestUserId + "_" + (++lastGraphId) } });
			}
		});
	}

	internal void OpenSession()
	{
		// The token is made up here rather than issued by Facebook, and accessToken stays set
		// until FacebookCombo.logout clears it.
		accessToken = "local-test-token-" + TestUserId;
	}
}

public class FacebookMeResult
{
	public string id { get; set; }
	public string name { get; set; }
	public string first_name { get; set; }
	public string last_name { get; set; }
	public string username { get; set; }
	public string gender { get; set; }
	public string email { get; set; }
}
