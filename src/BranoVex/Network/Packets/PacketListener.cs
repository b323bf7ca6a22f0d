/*
 * Marks a listener method; its one parameter's type selects the packets.
 */
using System;

namespace BranoVex.Network.Packets
{
    [AttributeUsage(AttributeTargets.Method)]
    public class PacketListener : Attribute
    {
        public PacketListener() { }
    }
}
