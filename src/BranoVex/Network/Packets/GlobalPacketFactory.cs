namespace BranoVex.Network.Packets
{
    /// <summary>
    /// Registry for packets shared across modules; ModulePacketIds registers into it.
    /// </summary>
    public class GlobalPacketFactory : APacketFactory
    {      
        //Packets contained in this class should be used globally.  
    }
}
