/*
 * Compares the client version with the server's SM_INIT list and forces an update, offers one, or
 * reports the client up to date. A forced update shows a popup, blocks reconnection and
 * disconnects. The optional reminder is gated by a ShowInterval counter that advances on each
 * successful authentication. EventInit is broadcast after every SM_INIT, whichever branch runs.
 */
using CmnTools.Suice;
using BranoVex.Config;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Views;
using BranoVex.Network.Event;
using BranoVex.Network.Packets;
using BranoVex.Network;
using BranoVex.Rate;
using BranoVex.Update.Event;
using BranoVex.Util;
using Calleza.Packets;
using Debug = UnityEngine.Debug;

namespace BranoVex.Update
{
	[Singleton]
	public class UpdateService
	{
		private readonly Connection connection;
		private readonly IGuiService guiService;
		private readonly IServiceRate rateService;
		private readonly BranoVexConfig config;
		private readonly GlobalEventDispatcher eventDispatcher;
		private readonly ReconnectionService serviceReconnection;
		
		/// <summary>
		/// Counter that OnAuthResponse advances and ShouldShow consults before the reminder popup.
		/// </summary>
		private readonly ShowInterval intervalUpdate = new ShowInterval("PlayerPref_UpdateAvailable", 4);

		[Inject]
		public UpdateService (BranoVexConfig config, IGuiService guiService,
			GlobalEventDispatcher eventDispatcher, IServiceRate rateService,
			Connection connection, ReconnectionService serviceReconnection)
		{
			this.config = config;
			this.connection = connection;
			this.guiService = guiService;
			this.rateService = rateService;
			this.eventDispatcher = eventDispatcher;
			this.serviceReconnection = serviceReconnection;
		}

		[PacketListener]
		private void OnReceiveInit (SM_INIT packet)
		{
			var shouldRemind = false;		
			var shouldForce = false;

			// Only entries whose source matches this client count; if several match, the last one
			// sets both flags.
			foreach (var clientVersionHolder in packet.versions) {
				Debug.Log(string.Format("SM_INIT source: {0} min: {1} latest: {2} versions", clientVersionHolder.clientSource, clientVersionHolder.minVersion, clientVersionHolder.latestVersion));
				if (clientVersionHolder.clientSource == config.AuthConfig.clientSource) {
					Debug.Log("SM_INIT checking version for source: " + clientVersionHolder.clientSource);
					// Example: client version 5 with min 4 and latest 7 is reminded but not
					// forced; with min 6 it is forced.
					shouldForce = config.AuthConfig.ClientVersion < clientVersionHolder.minVersion;
					shouldRemind = config.AuthConfig.ClientVersion < clientVersionHolder.latestVersion;
				} 
			}	
			
			// A forced update takes priority over the reminder.
			if(shouldForce) {
				ForceClientUpdate();
				serviceReconnection.SetConnectionBlocked(true);
				connection.Disconnect();
			} else if(shouldRemind && intervalUpdate.ShouldShow()) {
				RemindClientUpdate();
			} else {
				eventDispatcher.BroadcastEvent(new EventClientUpdateToDate());
			}
			
			// Broadcast on every path, including after a forced disconnect.
			eventDispatcher.BroadcastEvent(new EventInit());
		
		}

		[EventListener]
		void OnAuthResponse (BranoVex.Auth.Event.EventAuthResponse evt)
		{
			// Only successful logins advance the reminder interval.
			if(evt.Response == BranoVex.Auth.AuthResponse.SUCCESS) {
				intervalUpdate.IncrementCount();
			}
		}

		private void ForceClientUpdate()
		{
			// Confirming opens the rate page and then quits the application.
			guiService.ShowGenericPopup(

			new PopupCommonMessageData {
				Title = GameDataKey.ServiceAuth_OutOfDate_MessageTitle.ToLocalizationText(),
				Message = GameDataKey.ServiceAuth_OutOfDate_MessageRequired.ToLocalizationText(),
				ConfirmButton = GameDataKey.ServiceAuth_OutOfDate_ButtonYes.ToLocalizationText(),
				Closable = true
			},

			true, //constrained to one popup instance
			popup => popup.UpdateInterfaceLayer(InterfaceLayer.SystemPopupInterface), //out of date popup goes first
			//confirmation callback
			() => {
				rateService.OpenRatePage();
				UnityEngine.Application.Quit();
			
			}
			);
		}
		
		private void RemindClientUpdate() {
			// Confirming opens the rate page. Unlike the forced update, this does not quit the
			// application.
			guiService.ShowConfirmationPopup(
				new PopupCommonConfirmationData {
				Title = GameDataKey.ServiceAuth_OutOfDate_MessageTitle.ToLocalizationText(),
				Message = GameDataKey.ServiceAuth_OutOfDate_MessageOptional.ToLocalizationText(),
				ConfirmButton = GameDataKey.ServiceAuth_OutOfDate_ButtonYes.ToLocalizationText(),
				DeclineButton = GameDataKey.ServiceAuth_OutOfDate_ButtonNo.ToLocalizationText()
			},
			
			rateService.OpenRatePage
			);	
		}
	}
}
