// Stand-in for Prime31's FacebookCombo: session queries, logout and dialogs. The "apprequests" dialog
// answers through FacebookManager.dialogCompletedWithUrlEvent with the ids of Facebook.FriendIds.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class FacebookCombo
	{
		private static int lastRequestId;

		public static void init()
		{
			Debug.Log("[Facebook] init");
		}

		public static bool isSessionValid()
		{
			return Facebook.instance.accessToken != null;
		}

		public static string getAccessToken()
		{
			return Facebook.instance.accessToken;
		}

		public static void logout()
		{
			Debug.Log("[Facebook] logout");
			Facebook.instance.accessToken = null;
		}

		public static void showDialog(string dialogType, Dictionary<string, string> options)
		{
			Debug.Log("[Facebook] dialog: " + dialogType);
			// Dialogs other than apprequests, and any dialog without a session, show nothing and
			// never answer, while the real plug-in opens the dialog.
			if (dialogType != "apprequests" || !isSessionValid())
			{
				return;
			}

			var url = new StringBuilder("fbconnect://success?request=").Append(++lastRequestId);
			for (int i = 0; i < Facebook.FriendIds.Count; i++)
			{
				url.Append("&to[").Append(i).Append("]=").Append(Facebook.FriendIds[i]);
			}
			string result = url.ToString();
			AbstractManager.Post(() => FacebookManager.RaiseDialogCompletedWithUrl(result));
		}

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			object link;
			parameters.TryGetValue("link", out link);
			Debug.Log("[Facebook] share dialog: " + link);
		}
	}
}
