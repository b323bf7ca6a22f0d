using System;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupSale
{
    /// <summary>
    /// Sale popup; the tint and the cancel button both close it.
    /// </summary>
    public abstract class ControllerCommonPopupSale : GuiPopupController
    {
        protected abstract Enum EnumTint();
        protected abstract Enum EnumCancel();

        protected ControllerCommonPopupSale(IGuiService guiService) : base(guiService)
        {
        }

        protected override void RegisterClickHandler()
        {
            View.GetElement<IElementButton>(EnumTint()).Register(OnClickCancel, false);
            View.GetElement<IElementButton>(EnumCancel()).Register(OnClickCancel, false);
        }
    }
}
