namespace Rummy.Scripts.Audio
{
    /// <summary>
    /// The table sounds run from events only, so the service offers no calls.
    /// </summary>
    public interface IServiceGameTableAudio
    {
    }
}
