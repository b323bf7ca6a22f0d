namespace Rummy.PopupSale.Interface
{
    using System;
    using Rummy.Interface;
    using BranoVex.Interface;
    using BranoVex.Interface.Common.PopupSale;
    using Rummy.Interface.Views;

    /// <summary>
    /// Sale popup giving the common base its view's tint and cancel button ids; unlike the other
    /// popups it has no Singleton or Inject attribute.
    /// </summary>
    public class ControllerPopupSale : ControllerCommonPopupSale
    {
        public ControllerPopupSale(IGuiService guiService) : base(guiService)
        {
        }

        protected override Enum EnumTint()
        {
            return ElementsViewPopupSale.BackgroundTintButton;
        }

        protected override Enum EnumCancel()
        {
            return ElementsViewPopupSale.CancelButton;
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewPopupSale;
        }
    }
}
