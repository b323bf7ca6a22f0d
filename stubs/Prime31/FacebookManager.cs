// Stand-in for Prime31's FacebookManager: the static events through which Facebook results reach the game.
using System;

namespace Prime31
{
	public class FacebookManager : AbstractManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;

		internal static void RaiseSessionOpened()
		{
			if (sessionOpenedEvent != null) sessionOpenedEvent();
		}

		internal static void RaiseLoginFailed(P31Error error)
		{
			if (loginFailedEvent != null) loginFailedEvent(error);
		}

		internal static void RaiseDialogCompletedWithUrl(string url)
		{
			if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url);
		}
	}
}
