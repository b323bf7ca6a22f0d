/*
 * Element identifiers for the in-app purchase popup. They cover chip and coin buy buttons and
 * scrolls, a bonus code input, a tab button, a video button and mapped labels, each valued by
 * position.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupIAP
    {
        ElementButtonBack,
        ElementButtonBuyChip,
        ElementButtonBuyCoin,
        ElementButtonCancel,
        ElementButtonTint,
        ElementButtonWatchVideo,
        ElementDynamicIAP,
        ElementInputLabelBonusCode,
        ElementScrollBuyChip,
        ElementScrollBuyCoin,
        ElementTabButtonIAP,
        MappedLabelBack,
        MappedLabelBuyCoin,
        MappedLabelGetFreeChips,
        MappedLabelWatchVideo
    }
}
