/*
 * Controls the leaderboard popup. Its tab, period buttons, reset timer and ranking scroll are
 * looked up on first read and cached in fields the base holds. This view has no weekly button. The
 * list controller is built from the ranking scroll. Every row, for another player or for the local
 * player, is taken from the ItemLeaderboard pool and filled before it goes back to the base.
 */
using System;
using Calleza.Packets;
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Rank;
using BranoVex.Interface.Common.PopupLeaderboard;
using Rummy.Interface;
using BranoVex.Time;

namespace Rummy.PopupLeaderboard.Interface
{
    [Singleton]
    public class ControllerPopupLeaderboard : ControllerCommonPopupLeaderboard
    {
        /// <summary>
        /// Pool that supplies the leaderboard rows for LoadPlayer and LoadMyPlayer.
        /// </summary>
        private readonly ItemLeaderboard poolItem; // constructor parameter

        [Inject]
        public ControllerPopupLeaderboard(IGuiService guiService, IServiceLeaderboard serviceLeaderboard, ItemLeaderboard poolItem, IServiceTime serviceTime)
            : base(guiService, serviceLeaderboard, serviceTime)
        {
            this.poolItem = poolItem;
        }

        protected override IElementButton ButtonWeekly
        {
            // Any read throws NotSupportedException, because this view has no weekly button.
            get { throw new NotSupportedException(); }
        }

        protected override IElementTabButton TabButtonType
        {
            get { return tabButtonType ?? (tabButtonType = View.GetElement<IElementTabButton>(ElementsViewCommonPopupLeaderboard.ElementTabButtonType)); }
        }

        protected override IElementButton ButtonAll
        {
            get { return buttonAll ?? (buttonAll = View.GetElement<IElementButton>(ElementsViewCommonPopupLeaderboard.ElementButtonAllTime)); }
        }

        protected override IElementButton ButtonDaily
        {
            get { return buttonDaily ?? (buttonDaily = View.GetElement<IElementButton>(ElementsViewCommonPopupLeaderboard.ElementButtonDaily)); }
        }

        protected override IElementButton ButtonMonthly
        {
            get { return buttonMonthly ?? (buttonMonthly = View.GetElement<IElementButton>(ElementsViewCommonPopupLeaderboard.ElementButtonMonthly)); }
        }

        protected override IElementLabelTimer LabelTimerReset
        {
            get { return labelTimerReset ?? (labelTimerReset = View.GetElement<IElementLabelTimer>(ElementsViewCommonPopupLeaderboard.ElementLabelTimerReset)); }
        }

        protected override IElementScroll ScrollRanking
        {
            get { return scrollRanking ?? (scrollRanking = View.GetElement<IElementScroll>(ElementsViewCommonPopupLeaderboard.ElementScrollRanking)); }
        }

        protected override ControllerCommonListLeaderboard ListLeaderboard
        {
            // Built once from ScrollRanking, so reading it first resolves and caches the scroll
            // too.
            get { return listLeaderboard ?? (listLeaderboard = new ControllerCommonListLeaderboard(ScrollRanking)); }
        }

        protected override Enum EnumTint()
        {
            return ElementsViewCommonPopupLeaderboard.ElementButtonTint;
        }

        protected override Enum EnumCancel()
        {
            return ElementsViewCommonPopupLeaderboard.ElementButtonCancel;
        }

        protected override ControllerCommonDynamicLeaderboard LoadPlayer(int rank, LeaderboardEntry entry)
        {
            // Each call takes a row from the pool. UpdateEntry then sets the row's rank-based bar
            // sprite and starts its picture loading.
            var dynamicLeaderboard = poolItem.SpawnItem();
            dynamicLeaderboard.UpdateEntry(rank, entry);
            return dynamicLeaderboard;
        }

        protected override ControllerCommonDynamicLeaderboard LoadMyPlayer(long points, long position)
        {
            // The local player's row comes from the same pool. It is filled from the points and
            // position the base passes in.
            var dynamicLeaderboard = poolItem.SpawnItem();
            dynamicLeaderboard.UpdateMyEntry(points, position);
            return dynamicLeaderboard;
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupLeaderboard;
        }
    }
}
