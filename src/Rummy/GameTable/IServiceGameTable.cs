/*
 * Declares one call, LeaveTable; ImplementedBy names ServiceGameTable as the implementing type.
 */
using CmnTools.Suice;
using BranoVex.Network;
using Rummy.Config;
using Rummy.GameState;
using Rummy.GameState.Event;
using Rummy.GameState.Model;
using Rummy.GameTable.Model;
using Calleza.Packets;
using BranoVex.Notification;
using BranoVex.Setting;
using Rummy.Interface;

namespace Rummy.GameTable
{
    [ImplementedBy(typeof(ServiceGameTable))]
    public interface IServiceGameTable
    {
        void LeaveTable();
    }
}
