/*
 * Abstract result popup. Its tint and cancel elements, chosen by the subclass through enums, are
 * wired in SetupInterface and both close the popup through OnClickCancel.
 */
using System;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.PopupGameResult
{
    public abstract class ControllerCommonPopupGameResult : GuiPopupController
    {
        protected ControllerCommonPopupGameResult(IGuiService guiService) : base(guiService)
        {
        }

        protected abstract Enum EnumTint();
        protected abstract Enum EnumCancel();
        
        protected override void SetupInterface()
        {
            View.GetElement<IElementButton>(EnumTint()).Register(OnClickCancel, false);
            View.GetElement<IElementButton>(EnumCancel()).Register(OnClickCancel, false);
        }
    }
}
