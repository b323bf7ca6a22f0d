/*
 * Popup controller built directly on GuiPopupController, with only a view name and no element
 * wiring.
 */
namespace Rummy.Theme.Interface
{
    using System;
    using CmnTools.Suice;
    using Rummy.Interface;
    using BranoVex.Interface;

    [Singleton]
    public class ControllerPopupChangeTheme : GuiPopupController
    {
        [Inject]
        public ControllerPopupChangeTheme(IGuiService guiService) : base(guiService)
        { }

        public override Enum GetViewName()
        {
            return SceneNames.ViewPopupChangeTheme;
        }
    }
}
