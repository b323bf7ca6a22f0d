/*
 * A base leaderboard popup. Tab buttons choose a period, and each choice requests that period's
 * ranking from the leaderboard service. The result arrives later as an event that rebuilds the
 * whole list. Enabling the popup starts on the daily tab. Subclasses supply the elements, the row
 * factories and the group id sent with every request.
 */
using System;
using Calleza.Packets;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Common.PopupLeaderboard;
using BranoVex.Interface.Element;
using BranoVex.Rank;
using BranoVex.Rank.Event;
using BranoVex.Time;
using BranoVex.Util.Extension;

namespace BranoVex.Interface.Common.PopupLeaderboard {
    public abstract class ControllerCommonPopupLeaderboard : GuiPopupController {
        private readonly IServiceTime serviceTime;
        protected readonly IServiceLeaderboard ServiceLeaderboard;

        protected IElementTabButton tabButtonType;
        protected IElementButton buttonDaily;
        protected IElementButton buttonWeekly;
        protected IElementButton buttonMonthly;
        protected IElementButton buttonAll;
        protected IElementLabelTimer labelTimerReset;
        protected IElementScroll scrollRanking;

        protected ControllerCommonListLeaderboard listLeaderboard;

        protected abstract IElementTabButton TabButtonType { get; }
        protected abstract IElementButton ButtonDaily { get; }
        protected abstract IElementButton ButtonWeekly { get; }
        protected abstract IElementButton ButtonMonthly { get; }
        protected abstract IElementButton ButtonAll { get; }
        protected abstract IElementLabelTimer LabelTimerReset { get; }
        protected abstract IElementScroll ScrollRanking { get; }
        protected abstract ControllerCommonListLeaderboard ListLeaderboard { get; }

        protected abstract Enum EnumTint();
        protected abstract Enum EnumCancel();

        protected abstract ControllerCommonDynamicLeaderboard LoadPlayer( int rank, LeaderboardEntry entry );
        protected abstract ControllerCommonDynamicLeaderboard LoadMyPlayer( long currentPts, long currentPos );

        protected ControllerCommonPopupLeaderboard( IGuiService guiService, IServiceLeaderboard serviceLeaderboard, IServiceTime serviceTime)
            : base( guiService ) {
                this.serviceTime = serviceTime;
                ServiceLeaderboard = serviceLeaderboard;
        }

        /// <summary>
        /// Set by subclasses and read only when a ranking is requested; if never set, it stays 0.
        /// </summary>
        protected byte GroupId { private get; set; }

        protected override void RegisterClickHandler() {
            View.GetElement<IElementButton>( EnumTint() ).Register( OnClickCancel, false );
            View.GetElement<IElementButton>( EnumCancel() ).Register( OnClickCancel, false );
        }

        protected override void OnEnabled() {
            // The handler ignores its element argument, so null is passed.
            OnClickDaily( null );
        }

        protected override void SetupInterface() {
            RegisterTabButton();
        }

        /// <summary>
        /// Wires the daily, monthly and all-time buttons as tabs of one tab group.
        /// </summary>
        private void RegisterTabButton() {
            TabButtonType.RegisterTab( ButtonDaily, OnClickDaily, false );
            TabButtonType.RegisterTab( ButtonMonthly, OnClickMonthly, false );
            TabButtonType.RegisterTab( ButtonAll, OnClickAll, false );
        }

        [EventListener]
        public void OnLeaderboardResult( EventReceivedLeaderboardInfo packet ) {
            // The list is cleared first, so each result replaces what is shown instead of adding
            // to it.
            ListLeaderboard.Clear();
            // One extra slot holds the local player's row at index 0. For example, with 10 top
            // players the array has 11 rows, and the players fill indices 1 to 10.
            ControllerCommonDynamicLeaderboard[] dynamicLeaderboard = new ControllerCommonDynamicLeaderboard[packet.Leaderboard.topPlayers.Length + 1];
            dynamicLeaderboard[0] = LoadMyPlayer( packet.Leaderboard.currentPlayerPoints, packet.Leaderboard.currentPlayerPosition );
            for( int i = 0; i < packet.Leaderboard.topPlayers.Length; i++ ) {
                // LoadPlayer receives the zero-based position i.
                dynamicLeaderboard[i + 1] = LoadPlayer( i, packet.Leaderboard.topPlayers[i] );
            }
            ListLeaderboard.AddItems( dynamicLeaderboard );
            // The all-time ranking has no reset, so its timer is not started. For other rankings,
            // the server's reset time is converted to local time and counted down in days, hours
            // and minutes with the given suffixes.
            if(packet.Leaderboard.rankingId != TypeLeaderboard.ALL.RankId ) {
                LabelTimerReset.StartTimer( serviceTime.GetLocalDateTime( packet.Leaderboard.resetTime ), EnumTimeSpan.MINUTES | EnumTimeSpan.HOURS | EnumTimeSpan.DAYS, new string[] { " Days ", " Hours ", " Minutes Left! " } );
            }
        }

        /// <summary>
        /// Each tab handler shows or hides the reset timer, highlights its tab and requests the
        /// matching ranking id. The list updates only when OnLeaderboardResult fires.
        /// </summary>
        protected void OnClickDaily( GuiElement el ) {
            LabelTimerReset.SetActive( true );
            TabButtonType.SelectTab( ButtonDaily );
            ServiceLeaderboard.RequestLeaderboard( GroupId, TypeLeaderboard.DAILY.RankId);
        }

        protected void OnClickWeekly( GuiElement el ) {
            LabelTimerReset.SetActive( true );
            TabButtonType.SelectTab( ButtonWeekly );
            ServiceLeaderboard.RequestLeaderboard( GroupId, TypeLeaderboard.WEEKLY.RankId );
        }

        protected void OnClickMonthly( GuiElement el ) {
            LabelTimerReset.SetActive( true );
            TabButtonType.SelectTab( ButtonMonthly );
            ServiceLeaderboard.RequestLeaderboard( GroupId, TypeLeaderboard.MONTHLY.RankId );
        }

        /// <summary>
        /// Only the all-time tab hides the reset timer.
        /// </summary>
        protected void OnClickAll( GuiElement el ) {
            LabelTimerReset.SetActive( false );
            TabButtonType.SelectTab( ButtonAll );
            ServiceLeaderboard.RequestLeaderboard( GroupId, TypeLeaderboard.ALL.RankId );
        }
    }
}
