/*
 * Regular, non-winner row of the result popup. It takes its label and hand elements from the
 * sub-view it was given and adds a rank label saying how the player finished.
 */
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using Rummy.GameState.Model;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.GameTable.Model;
using Rummy.Interface.Views;

namespace Rummy.PopupGameResult.Interface.Player
{
    public class ControllerGameResultPlayerGame : ControllerGameResultPlayer
    {
        public ControllerGameResultPlayerGame(IGuiService guiService, GuiView view, PoolManagerPlayingCardGroup poolCardGroup) : base(guiService, view, poolCardGroup)
        {
        }

        /// <summary>
        /// All three regular rows use the Player0 element ids, and each lookup is made in the row's
        /// own sub-view.
        /// </summary>
        private IElementLabel Rank
        {
            get { return View.GetElement<IElementLabel>(ElementsDynamicViewGameResultPlayer0.ElementLabelRank); }
        }

        protected override IGuiElement ElementHand
        {
            get { return View.GetElement(ElementsDynamicViewGameResultPlayer0.GroupHand); }
        }

        protected override IElementLabel DisplayName
        {
            get { return View.GetElement<IElementLabel>(ElementsDynamicViewGameResultPlayer0.ElementLabelPlayer); }
        }

        protected override IElementLabel Points
        {
            get { return View.GetElement<IElementLabel>(ElementsDynamicViewGameResultPlayer0.ElementLabelPoint); }
        }

        protected override IElementLabel Winnings
        {
            get { return View.GetElement<IElementLabel>(ElementsDynamicViewGameResultPlayer0.ElementLabelTotalPoints); }
        }

        protected override void OnPopulateData(GamerEndGameResult result, bool isGameEnded)
        {
            // Only the DROPPED state shows Dropped, and any other state in a non-winner row shows
            // Lost.
            if (result.TableSeatData.GameData.State.Data == RummyGamerState.DROPPED)
            {
                Rank.SetGameDataText(GameDataKey.GameTable_GameResult_GameState_Dropped.ToLocalizationText());
            }
            else
            {
                Rank.SetGameDataText(GameDataKey.GameTable_GameResult_GameState_Lost.ToLocalizationText());
            }
        }

        /// <summary>
        /// Hides the rank label with the base labels when the row is cleared and shows it again
        /// when the row is populated.
        /// </summary>
        protected override void OnSetEmpty(bool active)
        {
            Rank.SetActive(active);
        }
    }
}
