using CmnTools.Suice;

namespace BranoVex.Network.Packets
{
    /// <summary>
    /// ModulePacketIds use a 32 bit Integer for organizing packets per module.  
    /// The module id is stored in the upper 16 bits and the packet id in the lower 16 bits.
    /// For Example: Module = 2 | Packet defines = 1 -> 2 << 16 | 1 and the next packet in the module = 2 << 16 | 2.
    /// </summary>
    public abstract class ModulePacketIds : InitializeDependency
    {       

        protected GlobalPacketFactory GlobalPacketFactory;

        protected abstract void RegisterPackets();

        readonly int moduleId;

        protected ModulePacketIds(int moduleId)
        {
            this.moduleId = moduleId;
        }

        public void Initialize()
        {
            RegisterPackets();
        }

        protected void RegisterPacket<T>(int id) where T : Packet
        {
            GlobalPacketFactory.RegisterPacket<T>(EncodePacketId(id));
        }

        /// <summary>
        /// Module 2, id 1 gives 0x00020001; ids above 0xFFFF are masked, so 0x10001 collides with
        /// 1.
        /// </summary>
        private int EncodePacketId(int id)
        {
            return moduleId << 16 | id & 0xFFFF;
        }
    }
}
