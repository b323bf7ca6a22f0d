/*
 * Exposes settings as DataContainer values: Facebook invite and connect rewards as ints, and for
 * each rummy mode an enabled bool and a minimum chip count.
 */
using CmnTools.Suice;
using BranoVex.Data;

namespace Rummy.Config
{
    [ImplementedBy(typeof(RummyServerConfig))]
    public interface IRummyServerConfig
    {
        DataContainer<int> FbFriendInvitationImmediateReward { get; }
        DataContainer<int> FbFriendInvitationPlayReward { get; }
        DataContainer<int> FbConnectBonus { get; }

        /// <summary>
        /// Each enable flag pairs with a minimum-chips entry for the same mode: points, pool 101
        /// and pool 201.
        /// </summary>
        DataContainer<bool> PointsRummyEnabled { get; }
        DataContainer<bool> Pool101RummyEnabled { get; }
        DataContainer<bool> Pool201RummyEnabled { get; }

        DataContainer<int> MinChipsForPool101 { get; }
        DataContainer<int> MinChipsForPool201 { get; }
        DataContainer<int> MinChipsForPointsRummy { get; }
    }
}
