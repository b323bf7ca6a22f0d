/*
 * Lists four element keys of the discarded-cards popup, implicitly valued 0 to 3.
 */
namespace Rummy.Interface.Views {
	public enum ElementsViewPopupDiscardedCards {
		ElementButtonCancel,
		ElementButtonTint,
		ListPlayingCard,
		MappedLabelDiscard,
	}
}
