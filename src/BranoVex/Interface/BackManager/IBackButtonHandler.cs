/*
 * Declares a view controller that also handles back-button presses.
 */
namespace BranoVex.Interface.BackManager
{
    public interface IBackButtonHandler : IGuiViewController
    {
        void OnBackButtonPressed();
    }
}
