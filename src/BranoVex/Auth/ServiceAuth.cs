/*
 * Authenticates the client with the server by device id or Facebook token and tracks state through
 * WaitingForAuth, Authenticating and Authenticated. Authenticate sends the matching packet; the
 * server's response packet sets the state, marks the client loaded and broadcasts the result.
 * Disconnects and app pauses drop the state back to waiting, and a later reconnect re-sends the
 * last auth type if one was attempted. A one-minute window after a pause decides whether the next
 * request is flagged as resuming, which also leaves out the push-notification key.
 */
using System;
using CmnTools.Suice;
using BranoVex.AndroidPlugin;
using BranoVex.Auth.Event;
using BranoVex.Config;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Network;
using BranoVex.Network.Event;
using BranoVex.Network.Packets;
using BranoVex.SocialPlatforms.Facebook;
using BranoVex.Util;
using BranoVex.Util.Precondition;
using Calleza.Packets;
using Toolbox.Util;
using UnityEngine;
using Debug = Toolbox.Util.Debug;

namespace BranoVex.Auth
{
    [Singleton]
    public class ServiceAuth : IServiceAuth
    {
        private readonly Connection connection;
        private readonly GlobalEventDispatcher ged;
        private readonly BranoVexConfig config;
        private readonly IServiceFacebook serviceFacebook;
        private readonly CallezaAndroidPlugin androidPlugin;
        
        /// <summary>
        /// Only a successful response moves this to Authenticated; disconnect, pause, logout and a
        /// failed response return it to WaitingForAuth.
        /// </summary>
        private ServiceAuthState authState = ServiceAuthState.WaitingForAuth;
        private Action<AuthResponse> authenticationCallback;
        /// <summary>
        /// Remembered so a reconnect can repeat the same kind of login.
        /// </summary>
        private AuthenticationType lastAuthenticationType;
        /// <summary>
        /// Tick count one minute after the last pause, compared when the app resumes.
        /// </summary>
        private long resumeResetTime;
        /// <summary>
        /// True after a successful response; sent as resumingGame and causes an empty push key to
        /// be sent.
        /// </summary>
        private bool hasAuthedBefore = false;
        /// <summary>
        /// Cleared only by Logout, so after a logout a reconnect no longer re-authenticates
        /// automatically.
        /// </summary>
        private bool hasAttemptedAuth = false;

        [Inject]
        public ServiceAuth(BranoVexConfig config, Connection connection, IServiceFacebook serviceFacebook, GlobalEventDispatcher ged, CallezaAndroidPlugin androidPlugin)
        {
            this.ged = ged;
            this.config = config;
            this.connection = connection;
            this.serviceFacebook = serviceFacebook;
            this.androidPlugin = androidPlugin;
        }

        public bool IsAuthenticating
        {
            get
            {
                return authState == ServiceAuthState.Authenticating;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                return authState == ServiceAuthState.Authenticated;
            }
        }

        public void Authenticate(AuthenticationType authType)
        {
            // A second call while a request is outstanding fails here; the state leaves
            // Authenticating on disconnect, pause or a response.
            Preconditions.CheckArgument(!IsAuthenticating, "Already authenticating, make sure you didn't call authenticate twice!");
            Debug.Log("Starting authentication for type: " + authType);
            authState = ServiceAuthState.Authenticating;
            lastAuthenticationType = authType;
            // State and type are set before sending so a response or reconnect arriving afterwards
            // sees them.
            hasAttemptedAuth = true;


            switch(authType)
            {
                case AuthenticationType.Device:
                    DeviceLogin();
                    break;

                case AuthenticationType.Facebook:
                    FBLogin();
                    break;

                default:
                    throw new UnsupportedAuthTypeException();
            }
        }


        [EventListener]
        private void OnApplicationPause(UnityApplicationPauseEvent evt)
        {
            if (evt.IsPaused)
            {
                // Pausing opens a one-minute grace window measured in ticks.
                resumeResetTime = DateTime.Now.AddMinutes(1).Ticks;
            }
            else
            {
                // The resuming flag survives only inside the window: resuming 40 s after the pause
                // keeps it, 70 s clears it.
                hasAuthedBefore = DateTime.Now.Ticks < resumeResetTime && hasAuthedBefore;
            }
        }

        [EventListener]
        private void OnConnectedToServer(EventConnectedToServer connectedToServer)
        {
            // Re-authenticates only after an earlier attempt since the last logout, and only while
            // no auth is in progress or complete.
            if (authState == ServiceAuthState.WaitingForAuth && hasAttemptedAuth)
            {
                Debug.Log("Successfully reconnected, attempting to re authenticate...");
                Authenticate(lastAuthenticationType);
            }
        }

        [EventListener]
        private void OnDisconnectedFromServer(EventDisconnectedFromServer evt)
        {
            authState = ServiceAuthState.WaitingForAuth;
        }

        [EventListener]
        private void OnGamePaused(UnityApplicationPauseEvent evt)
        {
            // Handles the same pause event as OnApplicationPause; here a pause also drops the auth
            // state so a following reconnect re-authenticates.
            if(evt.IsPaused)
            {
                authState = ServiceAuthState.WaitingForAuth;
            }
        }

        public void Logout()
        {
            Debug.Log("Auth Service is logging out...");
            // Both flags are cleared before the broadcast so listeners see a fully logged-out
            // service.
            hasAuthedBefore = false;
            hasAttemptedAuth = false;
            authState = ServiceAuthState.WaitingForAuth;

            ged.BroadcastEvent(new EventLoggedOut());
            connection.Disconnect();
        }

        [PacketListener]
        private void OnReceiveAuthResponse(SM_AUTH_RESPONSE packet)
        {
            Debug.Log("Received Auth response" + packet.authResponse);
            // Assignment inside the condition: hasAuthedBefore becomes true exactly when the
            // response is SUCCESS, false otherwise.
            if(hasAuthedBefore = packet.authResponse == AuthResponse.SUCCESS)
            {
                // On success the connection is told the client is loaded, then push registration
                // and deep-link reading follow.
                connection.OnClientFullyLoaded();
                authState = ServiceAuthState.Authenticated;
                RequestPushNotificationDeviceId();
				var deeplinkData = GetAndConsumeDeepLinkData();

				if ( !string.IsNullOrEmpty( deeplinkData ) ) 
                {
                    // Remove play-now text
                    deeplinkData = deeplinkData.Replace("/play-now", string.Empty).Replace("/", ":");
                    // After the replacements a link such as /play-now/room/7 reads :room:7.
                    Debug.Log("Started from Deep Link: " + deeplinkData);
				}
            }
            else
            {
                authState = ServiceAuthState.WaitingForAuth;
            }

            // Broadcast for success and failure alike, after the state is updated, so handlers can
            // read IsAuthenticated.
            ged.BroadcastEvent(new EventAuthResponse() { Response = packet.authResponse });
        }

        [PacketListener]
        private void onConsumePushNotificationKey(SM_CONSUME_PUSHNOTIFICATION_KEY packet)
        {
            // The server's request to consume the push key is passed straight to the plugin.
            ConsumePushNotificationKey();
        }

        private void DeviceLogin()
        {
            Debug.Log("Sending Device Login Auth Request");
            // Resuming requests send an empty push key; only a fresh login asks the plugin for
            // one.
            connection.SendPacket(new CM_DEVICE_AUTH
            {
                deviceId = GetDeviceId(),
                deviceType = GetDeviceType(),
                resumingGame = hasAuthedBefore,
                clientVersion = config.AuthConfig.ClientVersion,
                adKey = GetInstallReferrer(),
                countryCode = 356,
                localTime = DateUtil.CurrentEpocTimeMillis(),
                pushNotificationKey = hasAuthedBefore ? string.Empty : GetPushNotificationKey(),
                clientCommonVersion = config.AuthConfig.ClientCommonVersion,
                source = config.AuthConfig.clientSource
            });
        }

        private void FBLogin()
        {
            // Facebook login must already be complete so its access token can be sent.
            Preconditions.CheckArgument(serviceFacebook.IsLoggedIn, "Can't login with auth type Facebook unless Facebook.IsLoggedIn is set to true!");
            Debug.Log("Sending Facebook Auth Request");
            connection.SendPacket(new CM_FACEBOOK_AUTH
            {
                deviceType = GetDeviceType(),
                deviceId = GetDeviceId(),
                fbAuthToken = serviceFacebook.AccessToken,
                resumingGame = hasAuthedBefore,
                clientVersion = config.AuthConfig.ClientVersion,
                adKey = GetInstallReferrer(),
                countryCode = 356,
                localTime = DateUtil.CurrentEpocTimeMillis(),
                pushNotificationKey = hasAuthedBefore ? string.Empty : GetPushNotificationKey(),
                clientCommonVersion = config.AuthConfig.ClientCommonVersion,
                source = config.AuthConfig.clientSource
            });
        }

        private string GetDeviceId()
        {
            // The test id is used only in the editor with the config switch on; elsewhere the
            // Android id is read.
            if(config.AuthConfig.UseTestAuthUserId && Application.isEditor)
            {
                return config.AuthConfig.TestAuthUserId;
            }

            return GetAndroidId();
        }

        private DeviceType GetDeviceType()
        {
            if(PlatformHelper.IsAndroidPlayer())
            {
                return DeviceType.ANDROID;
            }
            else if(PlatformHelper.IsIosPlayer())
            {
                return DeviceType.IOS;
            }

            // Any platform that is neither Android nor iOS is reported as Android.
            Debug.Log("Unsupported platform - defaulting to android for authenticiation type");
            return DeviceType.ANDROID;
        }

        private string GetInstallReferrer()
        {
            return androidPlugin.GetInstallReferrer(); 
        }

        private void ClearInstallReferrer()
        {
            androidPlugin.ClearInstallReferrer();
        }

        private void ConsumePushNotificationKey()
        {
            androidPlugin.ConsumePushNotificationKey();
        }

        private string GetPushNotificationKey()
        {
            return androidPlugin.GetPushNotificationKey();
        } 
            
        private string GetAndConsumeDeepLinkData()
        {
            return androidPlugin.GetAndConsumeDeepLinkData();
        }

        private void RequestPushNotificationDeviceId()
        {
            // Only on Android does the plugin register, with the returned id sent to the server in
            // a callback.
            if (Application.platform == RuntimePlatform.Android)
            {
                androidPlugin.RegisterForGcm((gcmId) =>
                {
                    connection.SendPacket(new CM_REGISTER_DEVICE_PUSH_NOTIFICATION
                    {
                        pushNotificationRegId = gcmId
                    });
                });
            }
        }

        private string GetAndroidId()
        {
			// Reads the secure android_id setting through the current Unity activity's content
			// resolver via JNI.
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver"); 
			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure"); 
			string android_Id= secure.CallStatic<string>("getString", contentResolver, "android_id");

			return android_Id;
        }

        private class UnsupportedPlatformException : Exception
        {
            
        }

        private class UnsupportedAuthTypeException : Exception
        {
            
        }
    }
}
