/*
 * Element identifiers for the common loading view, valued by declaration order.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonLoading
    {
        ElementLabelCycle,
        ElementLoadingBar,
        ElementSpinner,
        LabelLoading,
        LabelLoadingComplete,
        ProgressBarLoading,
    }
}
