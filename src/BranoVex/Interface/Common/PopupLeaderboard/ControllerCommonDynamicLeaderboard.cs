/*
 * A base leaderboard row whose label and texture elements are fetched lazily by subclass-supplied
 * ids. UpdateMyEntry fills the local player's points and position. UpdateEntry fills a listed
 * player's points, rank and name. Each ends in a virtual hook for extra rendering.
 */
using BranoVex.Image;
using BranoVex.Interface.Element;
using BranoVex.Interface.PoolManager;
using Calleza.Packets;

namespace BranoVex.Interface.Common.PopupLeaderboard {
    public abstract class ControllerCommonDynamicLeaderboard : GuiPooledDynamicController {
        protected readonly IServiceImage ServiceImage;

        private IElementTexture image;
        private IElementLabel displayName;
        private IElementLabel rank;
        private IElementLabel point;

        protected abstract System.Enum EnumRank();
        protected abstract System.Enum EnumImage();
        protected abstract System.Enum EnumPoint();
        protected abstract System.Enum EnumDisplayName();

        protected ControllerCommonDynamicLeaderboard( IGuiService guiService, GuiView view, IServiceImage serviceImage)
            : base( guiService, view) {
            ServiceImage = serviceImage;
        }

        /// <summary>
        /// The element is looked up on first read, and the result is reused afterwards.
        /// </summary>
        protected IElementTexture Image {
            get {
                return image ?? ( image = View.GetElement<IElementTexture>( EnumImage() ) );
            }
        }

        protected IElementLabel DisplayName {
            get {
                return displayName ?? ( displayName = View.GetElement<IElementLabel>( EnumDisplayName() ) );
            }
        }

        protected IElementLabel Rank {
            get {
                return rank ?? ( rank = View.GetElement<IElementLabel>( EnumRank() ) );
            }
        }

        protected IElementLabel Point {
            get {
                return point ?? ( point = View.GetElement<IElementLabel>( EnumPoint() ) );
            }
        }

        public void UpdateMyEntry( long points, long position ) {
            Point.SetText( points );
            // A position of -1 is shown as "100k+"; any other value is printed as is.
            Rank.SetText( position == -1 ? "100k+" : position.ToString() );
            OnUpdateMyEntry();
        }

        protected virtual void OnUpdateMyEntry() {
        }

        public void UpdateEntry( int rank, LeaderboardEntry entry ) {
            Point.SetText( entry.points );
            // The incoming rank is zero-based and is incremented before display, so index 0 shows
            // as 1. OnUpdateEntry receives the incremented value.
            Rank.SetText( ++rank );
            DisplayName.SetText( entry.displayName );
            OnUpdateEntry( rank, entry );
        }

        protected virtual void OnUpdateEntry( int rank, LeaderboardEntry entry ) {
        }
    }
}
