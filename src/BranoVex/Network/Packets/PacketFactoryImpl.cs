/*
 * On Initialize, lets the subclass register its packets and then logs how many entries
 * packetsTypeMap holds.
 */
using CmnTools.Suice;
using UnityEngine;

namespace BranoVex.Network.Packets
{
    // Assembles and configures the network packets.
    public abstract class PacketFactoryImpl : APacketFactory, InitializeDependency
    {
        protected abstract void RegisterPackets();

        #region InitializeDependency Members

        public void Initialize()
        {
            RegisterPackets();
            Debug.Log(string.Format("PacketFactory Initialized with {0} packets", packetsTypeMap.Count));
        }
        #endregion
    }
}
