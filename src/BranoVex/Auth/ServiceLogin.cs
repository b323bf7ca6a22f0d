/*
 * Drives the login flow: shows the login screen on startup, starts guest (device) or Facebook
 * logins through the auth service, and opens a loading view tied to server progress. Two loading
 * statuses, server auth with connection as its child, are advanced by connect, pause,
 * auth-response and logout events. A Facebook login first goes through the Facebook service and
 * authenticates with the server only when its success event arrives. A PlayerPrefs key records a
 * successful Facebook login and is removed on Facebook failure or logout.
 */
using System;
using CmnTools.Suice;
using BranoVex.CommonInterface;
using BranoVex.Config;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Interface;
using BranoVex.Interface.Common.Lobby;
using BranoVex.Interface.Common.Login;
using BranoVex.Network;
using BranoVex.Network.Event;
using BranoVex.Setting;
using BranoVex.Shutdown;
using BranoVex.SocialPlatforms.Facebook;
using BranoVex.SocialPlatforms.Facebook.Event;
using BranoVex.Util;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Auth
{
    [Singleton]
    public class ServiceLogin : IServiceLogin
    {
        /// <summary>
        /// Only the presence of this key is checked, never its stored value.
        /// </summary>
        private const string HAS_LOGGED_IN__TO_FB_BEFORE_KEY = "fb_login";

        /// <summary>
        /// Tracks server auth and gets connectingToServerStatus as its child in the constructor, so
        /// it covers both steps.
        /// </summary>
        private readonly LoadingStatus authedToServerStatus = new LoadingStatus("AuthedToServerStatus");
        private readonly LoadingStatus connectingToServerStatus = new LoadingStatus("ConnectedLoadingStatus");

        private readonly IGuiService guiService;
        private readonly IServiceAuth authService;
        private readonly IServiceShutdown serviceShutdown;
        private readonly IServiceFacebook serviceFacebook;
        
        [Inject]
        public ServiceLogin(IServiceAuth authService, IServiceFacebook facebookService, IServiceShutdown serviceShutdown, GlobalEventDispatcher ged, IGuiService guiService)
        {
            this.guiService = guiService;
            this.authService = authService;
            this.serviceShutdown = serviceShutdown;
            this.serviceFacebook = facebookService;
            authedToServerStatus.SetChildLoadingStatus(connectingToServerStatus);
        }

        public bool IsLoggedIn
        {
            get
            {
                return authService.IsAuthenticated;
            }
        }

        public bool IsGuestLogin
        {
            get
            {
                return AuthType == AuthenticationType.Device;
            }
        }

        public bool IsFacebookLogin
        {
            get
            {
                return AuthType == AuthenticationType.Facebook;
            }
        }

        /// <summary>
        /// Set just before each server auth call; until then it holds the enum's default value.
        /// </summary>
        public AuthenticationType AuthType { get; private set; }

        [EventListener]
        private void OnStartEvent(UnityStartEvent startEvent)
        {
            ShowLoginScreen();
        }

        private void AutoLoginGuest()
        {
            if (!HasFbLoggedInBefore())
            {
                LoginGuest();
            }
        }

        [EventListener]
        private void OnConnectedToServer(EventConnectedToServer connectedStateUpdated)
        {
            // Connection progress is full on connect and reset to zero on pause, so resuming shows
            // the reconnect again.
            connectingToServerStatus.Progress = LoadingStatus.COMPLETED_PROGRESS;
        }

        [EventListener]
        private void OnGamePaused(UnityApplicationPauseEvent evt)
        {
            if(evt.IsPaused)
            {
                connectingToServerStatus.Progress = 0;
            }
        }

        [EventListener]
        private void OnSuccessfullyAuthed(Event.EventAuthResponse authResponse)
        {
            // Any response other than SUCCESS sets auth progress back to zero.
            authedToServerStatus.Progress = authResponse.Response == AuthResponse.SUCCESS ? LoadingStatus.COMPLETED_PROGRESS : 0;
        }

        [EventListener]
        private void OnLoggedOut(Event.EventLoggedOut loggedOutEvent)
        {
            authedToServerStatus.Progress = 0;
        }

        private void DisplayAuthenticationProgress()
        {
            // Opens the lobby view, whose open callback shows a shutdown message when one applies,
            // chains authedToServerStatus under what that call returns, and hands the result to
            // the loading view.
            guiService.OpenView<ControllerCommonLoading>(loadingInterface => loadingInterface.SetLoadingStatus(
                guiService.OpenView<ControllerCommonLobby>(c => serviceShutdown.ShowGenericMessageIfShutdown()).SetChildLoadingStatus(authedToServerStatus)));
        }

        [EventListener]
        private void OnFacebookLoginFailed(EventFacebookLoginFail evt)
        {
            // A failed Facebook attempt removes the remembered flag and returns to the login
            // screen.
            UpdateHasFbLoggedInBefore(false);
            ShowLoginScreen();
        }

        private void ShowLoginScreen()
        {
            guiService.OpenView<ControllerCommonLoading>(loadingInterface =>
                loadingInterface.SetLoadingStatus(guiService.OpenView<ControllerCommonLogin>(null, true)));
        }

        public void LoginGuest()
        {
            // An already authenticated session is logged out before the new device login starts.
            LogoutIfAuthenticated();
            Debug.Log("Attempting to login as Guest");
            AuthType = AuthenticationType.Device;
            authService.Authenticate(AuthenticationType.Device);
            DisplayAuthenticationProgress();
        }

        public void LoginFacebook()
        {
            Debug.Log("Attempting to login as Facebook");
            // Only begins the Facebook login; server auth waits for EventFacebookLoginSuccess in
            // LoggedIntoFacebook.
            serviceFacebook.Login();
            DisplayAuthenticationProgress();
        }

        private void LogoutIfAuthenticated()
        {
            if(authService.IsAuthenticated)
            {
                authService.Logout();
            }
        }

        [EventListener]
        private void LoggedIntoFacebook(EventFacebookLoginSuccess fbLoginEvent)
        {
            // Mirrors LoginGuest: any authenticated session ends before the Facebook server auth
            // is sent.
            LogoutIfAuthenticated();
            AuthType = AuthenticationType.Facebook;
            authService.Authenticate(AuthenticationType.Facebook);
            UpdateHasFbLoggedInBefore(true);
        }

        public void Logout()
        {
            authService.Logout();
            // Only Facebook sessions fall back to the device type and clear the Facebook flag; a
            // guest logout keeps its type.
            if (AuthType == AuthenticationType.Facebook)
            {
                AuthType = AuthenticationType.Device;

                serviceFacebook.Logout();
                UpdateHasFbLoggedInBefore(false);
            }
            
            guiService.OpenView<ControllerCommonLoading>(loadingInterface =>
                loadingInterface.SetLoadingStatus(guiService.OpenView<ControllerCommonLogin>(null, true)));
        }

        private bool HasFbLoggedInBefore()
        {
            return PlayerPrefs.HasKey(HAS_LOGGED_IN__TO_FB_BEFORE_KEY);
        }

        private void UpdateHasFbLoggedInBefore(bool hasLoggedIn)
        {
            if(hasLoggedIn)
            {
                PlayerPrefs.SetInt(HAS_LOGGED_IN__TO_FB_BEFORE_KEY, 1);
            }
            else
            {
                PlayerPrefs.DeleteKey(HAS_LOGGED_IN__TO_FB_BEFORE_KEY);
            }
        }
    }
}
