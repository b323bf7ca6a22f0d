/*
 * Game Center service whose Login and LoadFriends only write a log line and never invoke their
 * callbacks. IsLoggedIn, UserId and AuthSignature are never assigned, so they stay false or null.
 */
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine;

namespace BranoVex.SocialPlatforms.GameCenter
{
	public class DefaultGameCenterService : IGameCenterService, IUnitySocialService
	{
		public void Login (Action OnSuccess = null, Action OnFailure = null)
		{
			Debug.Log("DefaultGameCenterService#Login Called!");
		}

		public void LoadFriends (Action<IUserProfile[]> OnReceivedFriends)
		{
			Debug.Log("DefaultGameCenterService#LoadFriends Called!");
		}

		public bool IsLoggedIn{ get; private set; }

		public string UserId{ get; private set; }

		public string AuthSignature{get; private set;}
	}
}
