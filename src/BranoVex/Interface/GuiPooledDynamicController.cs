/*
 * Destroys by hiding: it stops and drops any active tween, deactivates the view, then runs the
 * destroyed hook and broadcasts the destroyed callbacks, leaving the view object in place.
 */
namespace BranoVex.Interface {
  public abstract class GuiPooledDynamicController : GuiDynamicController {
    protected GuiPooledDynamicController(IGuiService guiService, GuiView guiView) : base(guiService, guiView) {
    }

    public override void Destroy() {
      if (ActiveTween != null) {
        ActiveTween.Destroy();
        ActiveTween = null;
      }

      View.SetActive(false);

      OnDestroyed();
      BroadcastDestroyedCallbacks();
    }
  }
}
