/*
 * Shows server-pushed generic popups no more often than each popup's own delay allows. Each
 * incoming packet stores its popups by id, replacing any earlier entry with the same id, and
 * checks each one at once. A popup that is due is opened, its image is downloaded after opening,
 * and ShowPopupEvent passes the popup and texture to subscribers. The last display time for each
 * id is kept in PlayerPrefs as ticks.
 */
using System;
using System.Collections.Generic;
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.Interface.PopupGeneric;
using BranoVex.Network.Packets;
using UnityEngine;

namespace BranoVex.Interface.PopupGeneric {
    [Singleton]
    public class ServicePopupGeneric : IServicePopupGeneric {
        private const string POPUP_PREFIX = "GENERIC_POPUP_";
        private const string PUBLIC_URL = "";

        private readonly IGuiService guiService;
        private readonly UnityTaskManager taskManager;

        private readonly Dictionary<long, GenericPopupInfo> popupCollection = new Dictionary<long, GenericPopupInfo>();

        [Inject]
        public ServicePopupGeneric(UnityTaskManager taskManager, IGuiService guiService ) {
            this.guiService = guiService;
            this.taskManager = taskManager;
        }

        public event Action<GenericPopupInfo, Texture> ShowPopupEvent;

        [PacketListener]
        private void OnReceivedGenericPacket( SM_DISPLAY_POPUPS packet) {
            foreach (GenericPopupInfo info in packet.popups ) {
                popupCollection[info.id] = info;
                CheckPopup( info.id );
            }
        }

        private void GetPopupImage(string fileName, Action<Texture> target) {
            taskManager.LoadWWW( string.Format( "{0}{1}", PUBLIC_URL, fileName), ( www ) => {
                // An empty download counts as a failure: it is logged, and the target callback is
                // not called.
                if( www.size > 0 ) {
                    target(www.texture);
                } else {
                    Debug.LogError( "Failed to load Generic Image: " + www.error );
                }
            } );
        }

        private void CheckPopup( long id ) {
            if( popupCollection.ContainsKey( id ) ) {
                GenericPopupInfo popup = popupCollection[id];
                DateTime scheduledTime = GetScheduledTime( id, popup.delayInHours );
                // A popup never shown before starts from DateTime.MinValue, so it is due at once.
                // A popup shown at 10:00 with a 24-hour delay is due again after 10:00 the next
                // day.
                if( scheduledTime.Ticks < DateTime.Now.Ticks ) {
                    guiService.OpenPopup<ControllerCommonPopupGeneric>( opened => GetPopupImage( popup.image, ( image )=> {
                        ShowPopupEvent( popup, image );
                    } ) );
                    // The display time is saved right after the popup is requested, before the
                    // image has loaded.
                    PlayerPrefs.SetString( GetPrefKey(id), DateTime.Now.Ticks.ToString() );
                }
            }
        }

        private DateTime GetScheduledTime(long id, int delayInHours) {
            string strTime = PlayerPrefs.GetString( GetPrefKey( id ), string.Empty );
            DateTime lastTime = (string.IsNullOrEmpty( strTime )) ? DateTime.MinValue : new DateTime( Convert.ToInt64( strTime ) );
            return lastTime.AddHours( delayInHours );
        }

        private string GetPrefKey(long id) {
            // For example, id 42 yields "GENERIC_POPUP_42".
            return string.Format( "{0}{1}", POPUP_PREFIX, id.ToString() );
        }
    }
}
