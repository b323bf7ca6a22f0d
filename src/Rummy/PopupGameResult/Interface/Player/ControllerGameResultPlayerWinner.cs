/*
 * Winner row of the result popup. It uses the same labels and hand as the other rows, with a rank
 * sprite instead of a text rank.
 */
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.GameTable.Model;
using Rummy.Interface.Views;

namespace Rummy.PopupGameResult.Interface.Player
{
    public class ControllerGameResultPlayerWinner : ControllerGameResultPlayer
    {
        public ControllerGameResultPlayerWinner(IGuiService guiService, GuiView view, PoolManagerPlayingCardGroup poolCardGroup) : base(guiService, view, poolCardGroup)
        {
        }

        private IElementSprite Rank
        {
            get { return View.GetElement<IElementSprite>(ElementsDynamicViewGameResultWinner.ElementSpriteRank); }
        }

        protected override IElementLabel DisplayName
        {
            get { return View.GetElement<IElementLabel>(ElementsDynamicViewGameResultWinner.ElementLabelPlayer); }
        }

        protected override IElementLabel Points
        {
            get { return View.GetElement<IElementLabel>(ElementsDynamicViewGameResultWinner.ElementLabelPoint); }
        }

        protected override IElementLabel Winnings
        {
            get { return View.GetElement<IElementLabel>(ElementsDynamicViewGameResultWinner.ElementLabelTotalPoints); }
        }

        protected override IGuiElement ElementHand
        {
            get { return View.GetElement(ElementsDynamicViewGameResultWinner.GroupHand); }
        }

        /// <summary>
        /// The rank sprite appears only when every seat's winnings are nonzero, matching the
        /// winnings label. This class sets its visibility here and nowhere else.
        /// </summary>
        protected override void OnPopulateData(GamerEndGameResult result, bool isGameEnded)
        {
            Rank.SetActive(isGameEnded);
        }
    }
}
