/*
 * Big-win achievement popup, registered as a singleton for injection; it names its view and caches
 * its chip label.
 */
using System;

using CmnTools.Suice;
using BranoVex.Interface.Element;
using Rummy.Interface;

namespace BranoVex.Interface.Common.PopupAchievement {
  [Singleton]
  public class ControllerCommonPopupBigWin : ControllerCommonPopupAchievement {
    [Inject]
    public ControllerCommonPopupBigWin(IGuiService guiService) : base(guiService) {
    }

    private IElementLabel chip;

    /// <summary>
    /// Looks the label up on first access and returns the cached element after that.
    /// </summary>
    private IElementLabel Chip => chip ?? (chip = View.GetElement<IElementLabel>(Views.ElementsViewCommonPopupBigWin.ElementLabelChip));

    private void OnReceivedBigWin() {
    }

    public override Enum GetViewName() {
      return SceneNames.ViewCommonPopupBigWin;
    }
  }
}
