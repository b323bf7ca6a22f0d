using System;
using System.Linq;
using CmnTools.Suice;
using BranoVex.DailyReward.Event;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using BranoVex.Interface.Common.DailyReward;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Packets;

namespace BranoVex.DailyReward
{
    /// <summary>
    /// Treasure chest countdown and collection, and the daily login reward shown in its popup.
    /// </summary>
    [Singleton]
    public class ServiceDailyReward : IServiceDailyReward
    {
        private readonly Connection connection;
        private readonly GlobalEventDispatcher eventDispatcher;
        private readonly IGuiService guiService;

        public DataContainer<DateTime> NextTreasureCollectTime { get; private set; }

        [Inject]
        public ServiceDailyReward(Connection connection, GlobalEventDispatcher eventDispatcher, IGuiService guiService)
        {
            this.connection = connection;
            this.eventDispatcher = eventDispatcher;
            this.guiService = guiService;
            NextTreasureCollectTime = new DataContainer<DateTime>(DateTime.Now);
        }

        public void CollectTreasureReward()
        {
            connection.SendPacket(new CM_COLLECT_TREASURE_CHEST());
        }

        [PacketListener]
        private void OnReceiveTreasureChestTime(SM_TREASURE_CHEST_TIME packet)
        {
            // The seconds count from receipt, so the local clock gives the collect time.
            NextTreasureCollectTime.Data = DateTime.Now.AddSeconds(packet.nextCollectionInSeconds);
        }

        [PacketListener]
        private void OnReceiveTreasureCollected(SM_TREASURE_CHEST_COLLECTION_SUCCESS packet)
        {
            eventDispatcher.BroadcastEvent(new EventTreasureCollected
            {
                ChipsReward = packet.chips
            });
        }

        [PacketListener]
        private void OnReceiveDailyReward(SM_DAILY_REWARD packet)
        {
            // Calendar slots follow the order of the configured days.
            var calendar = new CalendarDayReward[packet.config.daysBonus.Length];
            for (int i = 0; i < calendar.Length; i++)
            {
                calendar[i] = new CalendarDayReward(i, packet.config.daysBonus[i].day, packet.config.daysBonus[i].bonus);
            }

            // The next reward is the first day past the streak; a longer streak keeps the last day.
            var nextReward = calendar.Where(day => day.Day > packet.consecutiveLoginDays).DefaultIfEmpty(calendar.Last()).First();

            eventDispatcher.BroadcastEvent(new EventReceivedDailyRewardInfo
            {
                DailyRewardInfo = new DailyRewardInfo(packet.rewardChipsAmount, packet.consecutiveLoginDays, nextReward, calendar)
            });
            guiService.OpenPopup<ControllerCommonPopupDailyReward>();
        }
    }
}
