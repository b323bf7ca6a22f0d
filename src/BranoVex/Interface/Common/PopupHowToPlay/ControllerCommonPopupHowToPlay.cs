/*
 * A popup that shows how-to-play content in a scroll view. Each time the popup is enabled, the
 * scroll returns to its start. The back and tint buttons close the popup, and a go-to-top button
 * rewinds the scroll without closing it.
 */
using BranoVex.Interface.Common.PopupHowToPlay;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.PopupHowToPlay {
    public abstract class ControllerCommonPopupHowToPlay : GuiPopupController {

        public ControllerCommonPopupHowToPlay( IGuiService guiService )
            : base( guiService ) {
        }

        /// <summary>
        /// The scroll element is looked up from the view on every access instead of being cached.
        /// </summary>
        IElementScroll scroll {
            get { return View.GetElement<IElementScroll>( ElementsViewCommonPopupHowToPlay.ElementScrollView ); }
        }

        protected override void OnEnabled() {
            scroll.ResetPosition();
        }

        protected override void RegisterClickHandler() {
            View.GetElement<IElementButton>( ElementsViewCommonPopupHowToPlay.ElementButtonBack ).Register( ( el ) => { Disable(); }, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupHowToPlay.ElementButtonTint ).Register( ( el ) => { Disable(); }, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupHowToPlay.ElementButtonGoToTop ).Register( ( el ) => { GoBackToTop(); }, false );
        }

        private void GoBackToTop() {
            scroll.ResetPosition();
        }

    }
}
