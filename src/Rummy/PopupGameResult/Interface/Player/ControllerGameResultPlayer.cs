/*
 * Shared row logic for the result popup. Subclasses name the label and hand elements, and this
 * class fills them from a GamerEndGameResult or blanks the row. Initialize creates the card hand,
 * so it must run before PopulateData or ClearResult. Subclasses add their own fields through
 * OnPopulateData, which runs last, and through OnSetEmpty, which follows every visibility change.
 */
using Calleza.Packets;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.GameTable.Model;
using UnityEngine;

namespace Rummy.PopupGameResult.Interface.Player
{
    public abstract class ControllerGameResultPlayer : GuiDynamicController, IControllerGameResultPlayer
    {
        private readonly PoolManagerPlayingCardGroup poolCardGroup;
        private ControllerRummyHand hand;

        protected ControllerGameResultPlayer(IGuiService guiService, GuiView view, PoolManagerPlayingCardGroup poolCardGroup) : base(guiService, view)
        {
            this.poolCardGroup = poolCardGroup;
        }

        protected abstract IElementLabel DisplayName { get; }
        protected abstract IElementLabel Points { get; }
        protected abstract IElementLabel Winnings { get; }
        protected abstract IGuiElement ElementHand { get; }

        public override void Initialize()
        {
            hand = new ControllerRummyHand(poolCardGroup, ElementHand);
            hand.IsCenterHandOnUpdate = false;
        }

        protected abstract void OnPopulateData(GamerEndGameResult result, bool isGameEnded);

        /// <summary>
        /// SetResultsActive(true) runs first, so that Winnings then stays shown only per isGameEnded.
        /// </summary>
        public void PopulateData(GamerEndGameResult result, bool isGameEnded)
        {
            SetResultsActive(true);
            DisplayName.SetText(result.TableSeatData.GameData.PlayerData.PlayerInfoData.DisplayName.Data);
            Points.SetText(result.Points);
            Winnings.SetActive(isGameEnded);
            Winnings.SetText(result.Winnings);
            ShowHand(result.TableSeatData.GameData.HandData.Data);
            OnPopulateData(result, isGameEnded);
        }

        public void ClearResult()
        {
            // Removes the cards as well as hiding the labels, so a reused row shows nothing from
            // an earlier result.
            hand.ClearGroups();
            SetResultsActive(false);
        }

        // -------------------------------------------------
        // GUI CONTROLLING METHODS
        // -------------------------------------------------

        private void ShowHand(Hand handData)
        {
            // Cleared before adding so groups from the previous result do not pile up.
            hand.ClearGroups();
            hand.AddGroups(handData.cardGroups);
        }

        private void SetResultsActive(bool active)
        {
            DisplayName.SetActive(active);
            Points.SetActive(active);
            Winnings.SetActive(active);
            // Lets a subclass hide or show its extra elements together with the base labels. The
            // base version does nothing.
            OnSetEmpty(active);
        }

        protected virtual void OnSetEmpty(bool active)
        {
        }
    }
}
