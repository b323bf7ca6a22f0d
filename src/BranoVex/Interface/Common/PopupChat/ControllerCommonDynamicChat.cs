/*
 * Chat list item controller that only passes its service and view to GuiDynamicController.
 */
using BranoVex.Data;
using BranoVex.Interface.Common.PopupGameRequest;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Util;

namespace BranoVex.Interface.Common.PopupChat {
  public class ControllerCommonDynamicChat : GuiDynamicController {
    public ControllerCommonDynamicChat(IGuiService guiService, GuiView view)
          : base(guiService, view) {
    }
  }
}
