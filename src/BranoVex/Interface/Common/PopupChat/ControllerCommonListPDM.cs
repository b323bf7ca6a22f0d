/*
 * Scroll list of predefined-message items that orders them by creation time, newest first.
 */
using System;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupChat {
  public class ControllerCommonListPDM : GuiScrollListController<ControllerCommonDynamicPDM> {
    public ControllerCommonListPDM(IElementScroll scrollManager) : base(scrollManager) {
    }

    public override void Initialize() {
      SetSort(SortByCreatedDate, true);
    }

    /// <summary>
    /// Compares b to a for descending order: an item created at tick 200 sorts before one created
    /// at tick 100.
    /// </summary>
    private static int SortByCreatedDate(ControllerCommonDynamicPDM a, ControllerCommonDynamicPDM b) {
      return b.CreatedTime.CompareTo(a.CreatedTime);
    }
  }
}
