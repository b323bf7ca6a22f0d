/*
 * ShowGenericMessageIfShutdown returns a bool; the implementing type is ServiceShutdown.
 */
using CmnTools.Suice;

namespace BranoVex.Shutdown
{
    [ImplementedBy(typeof(ServiceShutdown))]
    public interface IServiceShutdown
    {
        bool ShowGenericMessageIfShutdown();
    }
}
