namespace BranoVex.Network
{
    /// <summary>
    /// Marks a packet that Connection sends before the client is fully loaded (the auth packets).
    /// </summary>
    public interface PreloadingPacket
    {
    }
}
