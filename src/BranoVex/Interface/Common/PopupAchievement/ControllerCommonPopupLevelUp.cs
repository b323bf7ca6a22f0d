/*
 * Level-up achievement popup, registered as a singleton for injection. It names its view and
 * exposes chip, max-bet and level labels from that view.
 */
using System;

using CmnTools.Suice;
using BranoVex.Interface.Element;
using Rummy.Interface;

namespace BranoVex.Interface.Common.PopupAchievement {
  [Singleton]
  public class ControllerCommonPopupLevelUp : ControllerCommonPopupAchievement {
    [Inject]
    public ControllerCommonPopupLevelUp(IGuiService guiService) : base(guiService) {
    }

    private IElementLabel chip;
    private IElementLabel maxBet;
    private IElementLabel level;

    /// <summary>
    /// Each of these three properties looks its label up on first access and returns the cached
    /// element after that.
    /// </summary>
    private IElementLabel Chip => chip ?? (chip = View.GetElement<IElementLabel>(Views.ElementsViewCommonPopupLevelUp.ElementLabelChips));
    private IElementLabel MaxBet => maxBet ?? (maxBet = View.GetElement<IElementLabel>(Views.ElementsViewCommonPopupLevelUp.ElementLabelMaxBet));
    private IElementLabel Level => level ?? (level = View.GetElement<IElementLabel>(Views.ElementsViewCommonPopupLevelUp.ElementLabelLevel));

    private void OnReceivedLevelUp() {
    }

    public override Enum GetViewName() {
      return SceneNames.ViewCommonPopupLevelUp;
    }
  }
}
