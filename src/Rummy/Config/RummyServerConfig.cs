/*
 * Holds server-driven settings: Facebook invite and connect rewards, which rummy variants are
 * enabled, and the minimum chips for each variant. Each setting is a DataContainer created with a
 * zero or false default. When an SM_CONFIG packet arrives, the packet listener writes the new
 * values into the existing containers rather than replacing them. Code that kept a container
 * reference therefore sees the updated values. Until a config packet is handled, every setting
 * reads as its default.
 */
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Network.Packets;
using Calleza.Packets;

namespace Rummy.Config
{
    [Singleton]
    public class RummyServerConfig : IRummyServerConfig
    {
        public DataContainer<int> FbFriendInvitationImmediateReward { get; private set; }
        public DataContainer<int> FbFriendInvitationPlayReward { get; private set; }
        public DataContainer<int> FbConnectBonus { get; private set; }

        public DataContainer<bool> PointsRummyEnabled { get; private set; }
        public DataContainer<bool> Pool101RummyEnabled { get; private set; }
        public DataContainer<bool> Pool201RummyEnabled { get; private set; }

        public DataContainer<int> MinChipsForPointsRummy { get; private set; }
        public DataContainer<int> MinChipsForPool101 { get; private set; }
        public DataContainer<int> MinChipsForPool201 { get; private set; }

        /// <summary>
        /// Every container must be created here, because the packet handler writes to .Data and
        /// would fail on a null container.
        /// </summary>
        [Inject]
        public RummyServerConfig()
        {
            FbFriendInvitationImmediateReward = new DataContainer<int>(0);
            FbFriendInvitationPlayReward      = new DataContainer<int>(0);
            FbConnectBonus                    = new DataContainer<int>(0);
            PointsRummyEnabled                = new DataContainer<bool>(false);
            Pool101RummyEnabled               = new DataContainer<bool>(false);
            Pool201RummyEnabled               = new DataContainer<bool>(false);
            MinChipsForPointsRummy            = new DataContainer<int>(0);
            MinChipsForPool101                = new DataContainer<int>(0);
            MinChipsForPool201                = new DataContainer<int>(0);
        }

        /// <summary>
        /// Fields map one-to-one, except that fbConnectReward fills FbConnectBonus and
        /// minChipsForPointRummy fills MinChipsForPointsRummy.
        /// </summary>
        [PacketListener]
        private void OnReceivedConfig(SM_CONFIG config)
        {
            FbFriendInvitationImmediateReward.Data = config.fbFriendInvitationImmediateReward;
            FbFriendInvitationPlayReward.Data      = config.fbFriendInvitationPlayReward;
            FbConnectBonus.Data                    = config.fbConnectReward;
            PointsRummyEnabled.Data                = config.pointsRummyEnabled;
            Pool101RummyEnabled.Data               = config.pool101RummyEnabled;
            Pool201RummyEnabled.Data               = config.pool201RummyEnabled;
            MinChipsForPointsRummy.Data            = config.minChipsForPointRummy;
            MinChipsForPool101.Data                = config.minChipsForPool101Rummy;
            MinChipsForPool201.Data                = config.minChipsForPool201Rummy;
        }
    }
}
