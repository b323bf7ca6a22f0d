// Stand-in for Prime31's FacebookAndroid: the login call. The session opens or the login fails as
// Facebook.LoginSucceeds says; the result arrives through FacebookManager on the next frame.
using UnityEngine;

namespace Prime31
{
	public static class FacebookAndroid
	{
		public static void loginWithPublishPermissions(string[] permissions)
		{
			Debug.Log("[Facebook] login with publish permissions: " + (permissions == null ? "" : string.Join(",", permissions)));
			AbstractManager.Post(() =>
			{
				if (Facebook.LoginSucceeds)
				{
					Facebook.instance.OpenSession();
					FacebookManager.RaiseSessionOpened();
				}
				else
				{
					FacebookManager.RaiseLoginFailed(new P31Error { message = "Facebook login failed (stand-in set to fail)" });
				}
			});
		}
	}
}
