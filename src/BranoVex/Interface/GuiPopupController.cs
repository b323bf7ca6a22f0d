using BranoVex.Analytics;
using BranoVex.Animation.Tween;
using BranoVex.Interface.BackManager;
using UnityEngine;

namespace BranoVex.Interface {
  /**
   * Abstract class with useful basic code used by our GuiPopups.
   * Extending classes can override the necessary methods to customize the behavior of the popup.
   * Classes extending this one do NOT need to be a singleton.
   * Each instance of this controller is tied to a single instance of the GuiPopup.prefab object.
   */
  public abstract class GuiPopupController : GuiViewController, IBackButtonHandler, IGuiViewController {
    protected GuiPopupController(IGuiService guiService) : base(guiService) {
    }

    //------------------------------------------------------------------------
    // INITIALIZATION
    //------------------------------------------------------------------------

    /**
     * Initializes the controller.
     * This method should be called once and only once, right after the constructor.
     */
    public override void Initialize() {
      // Marks this controller as a popup layer before it registers with the service.
      InterfaceLayerData.Data = InterfaceLayer.PopupInterface;
      GuiService.RegisterPopup(this);
    }

    /**
     * On Click Event for the CancelButton.
     */
    protected virtual void OnClickCancel(GuiElement element) {
      // Closing goes through Disable so the popup service hears of it and opens the next queued
      // popup.
      Disable();
    }
    
    /// <summary>
    /// Back button closes the popup the same way as the cancel button.
    /// </summary>
    public void OnBackButtonPressed() {
      Disable();
    }
  }
}
