using CmnTools.Suice;
using BranoVex.Config;
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

namespace BranoVex.SocialPlatforms {
	
	public class EditorUnitySocialService : IUnitySocialService {
		private readonly BranoVexConfig config;
		
		[Inject]
		public EditorUnitySocialService (BranoVexConfig config) {
			this.config = config;
		}

		public bool IsLoggedIn {
			get {
				return true;
			}
		}

		public string UserId {
			get {
				return string.Empty;
			}
		}

		/// <summary>
		/// OnFailure is never called; OnSuccess runs at once when given.
		/// </summary>
		public void Login (Action OnSuccess = null, Action OnFailure = null) {
			if (OnSuccess != null)
				OnSuccess.Invoke();
		}

		public void LoadFriends (Action<IUserProfile[]> OnReceivedFriends) {
			// Always hands back an empty array; a null callback throws here.
			OnReceivedFriends.Invoke(new IUserProfile[0]);
		}
	}
}
