/*
 * Scroll list whose items are ControllerCommonDynamicChat controllers, built on the given scroll
 * element.
 */
using BranoVex.Data;
using BranoVex.Interface.Common.PopupGameRequest;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.PopupChat {
  public class ControllerCommonListChat : GuiScrollListController<ControllerCommonDynamicChat> {
    public ControllerCommonListChat(IElementScroll scrollManager) : base(scrollManager) {
    }
  }
}
