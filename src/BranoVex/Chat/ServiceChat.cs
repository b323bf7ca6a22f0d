/*
 * Keeps the current table's id and data, taken from the table-info packet and the table-joined
 * event. It uses them to send public chat lines and to turn a seat into a player's display name.
 * Incoming public chat packets are rebroadcast unchanged as EventMessageChatReceive. Preset lines
 * start as eight localized entries, AddPDM extends them, and PDMs hands out a copy.
 */
using System.Collections.Generic;
using CmnTools.Suice;
using BranoVex.Chat.Event;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Views;
using BranoVex.Localization;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Setting;
using Calleza.Packets;
using Rummy.GameTable.Event;
using Rummy.GameTable.Model;

namespace BranoVex.Chat
{
    /// <summary>
    /// Public chat of the current table: sends typed or preset lines and turns the server's relayed
    /// lines into EventMessageChatReceive.
    /// </summary>
    [Singleton]
    public class ServiceChat : IServiceChat
    {
        private readonly Connection connection;
        private readonly GlobalEventDispatcher eventDispatcher;
        private readonly IServiceSetting serviceSetting;
        private readonly ILocalizationManager localizationManager;

        /// <summary>
        /// tableId and tableData come from different messages and are updated independently of each
        /// other.
        /// </summary>
        private long tableId;
        private TableData tableData;
        private List<string> pdms;

        [Inject]
        public ServiceChat(Connection connection, GlobalEventDispatcher eventDispatcher,
            IServiceSetting serviceSetting, ILocalizationManager localizationManager)
        {
            this.connection = connection;
            this.eventDispatcher = eventDispatcher;
            this.serviceSetting = serviceSetting;
            this.localizationManager = localizationManager;
        }

        public bool IsChatOn
        {
            get { return serviceSetting.IsChatOn; }
        }

        /// <summary>
        /// Builds a new array on each read, so callers cannot change the stored list; lines added
        /// by AddPDM appear on the next read.
        /// </summary>
        public string[] PDMs
        {
            get { return LoadedPDMs.ToArray(); }
        }

        /// <summary>
        /// Uses the id from the last SM_TABLE_INFO; until one arrives, tableId is still 0.
        /// </summary>
        public void SendMessage(string text)
        {
            connection.SendPacket(new CM_SEND_PUBLIC_CHAT_MESSAGE
            {
                tableId = tableId,
                message = text
            });
        }

        /// <summary>
        /// Needs EventTableJoined to have arrived first; before that tableData is null and this
        /// throws NullReferenceException.
        /// </summary>
        public string GetPlayerName(byte seatId)
        {
            return tableData.SeatsData[seatId].Data.GameData.PlayerData.PlayerInfoData.DisplayName.Data;
        }

        /// <summary>
        /// Appends after the eight localized presets, loading them first if needed; duplicates are
        /// kept.
        /// </summary>
        public void AddPDM(params string[] pdms)
        {
            LoadedPDMs.AddRange(pdms);
        }

        /// <summary>
        /// The presets are read from the localization on first use, so the language is loaded by
        /// then.
        /// </summary>
        private List<string> LoadedPDMs
        {
            get
            {
                return pdms ?? (pdms = new List<string>
                {
                    localizationManager.GetLocalizedString(GameDataKey.PDM_0),
                    localizationManager.GetLocalizedString(GameDataKey.PDM_1),
                    localizationManager.GetLocalizedString(GameDataKey.PDM_2),
                    localizationManager.GetLocalizedString(GameDataKey.PDM_3),
                    localizationManager.GetLocalizedString(GameDataKey.PDM_4),
                    localizationManager.GetLocalizedString(GameDataKey.PDM_5),
                    localizationManager.GetLocalizedString(GameDataKey.PDM_6),
                    localizationManager.GetLocalizedString(GameDataKey.PDM_7)
                });
            }
        }

        [PacketListener]
        private void OnReceiveTableInfo(SM_TABLE_INFO packet)
        {
            tableId = packet.id;
        }

        [EventListener]
        private void OnJoinedTable(EventTableJoined evt)
        {
            tableData = evt.TableData;
        }

        /// <summary>
        /// No check against IsChatOn or the current table happens here; every packet is forwarded.
        /// </summary>
        [PacketListener]
        private void OnReceiveChatMessage(SM_PUBLIC_CHAT_MESSAGE packet)
        {
            eventDispatcher.BroadcastEvent(new EventMessageChatReceive(packet.seatId, packet.message));
        }
    }
}
