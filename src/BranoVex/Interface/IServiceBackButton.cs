/*
 * Declares the service that IBackButtonHandler instances register with. ImplementedBy names
 * ServiceBackButton.
 */
using CmnTools.Suice;
using BranoVex.Interface.BackManager;

namespace BranoVex.Interface
{
    [ImplementedBy(typeof(ServiceBackButton))]
    public interface IServiceBackButton
    {
        void RegisterBackButtonHandler(IBackButtonHandler backButtonHandler);
    }
}
