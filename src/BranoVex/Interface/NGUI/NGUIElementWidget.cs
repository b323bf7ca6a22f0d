/*
 * Concrete element for a plain NGUI UIWidget, adding nothing to its base.
 */
namespace BranoVex.Interface.NGUI
{
    public class NGUIElementWidget : NGUIElementBaseWidget<UIWidget>
    {
        protected override void Awake()
        {
            base.Awake();
        }
    }
}
