/*
 * Buy-chip list for this game, reusing the shared list behaviour with the scroll element it is
 * given.
 */
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Element;

namespace Rummy.PopupIAP.Interface
{
    public class ControllerListBuyChip : ControllerCommonListBuyChip
    {
        public ControllerListBuyChip(IElementScroll scrollManager) : base(scrollManager)
        {
        }
    }
}
