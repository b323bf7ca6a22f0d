/*
 * Base popup for achievements. It binds the cancel and tint buttons to OnClickCancel and the share
 * button to OnClickShare, and it looks these keys up from ElementsViewCommonPopupLevelUp in every
 * subclass's view.
 */
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.PopupAchievement {
  public abstract class ControllerCommonPopupAchievement : GuiPopupController {
    protected ControllerCommonPopupAchievement(IGuiService guiService) : base(guiService) {
    }

    protected override void SetupInterface() {
      View.GetElement<IElementButton>(ElementsViewCommonPopupLevelUp.ElementButtonCancel).Register(OnClickCancel);
      // Tapping the tinted background behaves the same as pressing cancel.
      View.GetElement<IElementButton>(ElementsViewCommonPopupLevelUp.ElementButtonTint).Register(OnClickCancel);
      View.GetElement<IElementButton>(ElementsViewCommonPopupLevelUp.ElementButtonShare).Register(OnClickShare);
    }

    private void OnClickShare(GuiElement el) {
    }
  }
}
