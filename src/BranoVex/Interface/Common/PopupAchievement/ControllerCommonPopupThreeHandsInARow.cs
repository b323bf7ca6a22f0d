/*
 * Three-hands-in-a-row achievement popup; it names its view and lazily caches its chip label.
 */
using System;

using CmnTools.Suice;
using BranoVex.Interface.Element;
using Rummy.Interface;

namespace BranoVex.Interface.Common.PopupAchievement {
  public class ControllerCommonPopupThreeHandsInARow : ControllerCommonPopupAchievement {
    public ControllerCommonPopupThreeHandsInARow(IGuiService guiService) : base(guiService) {
    }

    private IElementLabel chip;

    /// <summary>
    /// Looks the label up on first access and returns the cached element after that.
    /// </summary>
    private IElementLabel Chip => chip ?? (chip = View.GetElement<IElementLabel>(Views.ElementsViewCommonPopupThreeHandsInARow.ElementLabelChip));

    private void OnReceivedThreeHandsInARow() {
    }

    public override Enum GetViewName() {
      return SceneNames.ViewCommonPopupThreeHandsInARow;
    }
  }
}
