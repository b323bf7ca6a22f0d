/*
 * Ties the common message popup behaviour from ControllerCommonPopupMessage to this game's message
 * view; the injected GUI service goes straight to the base, and GetViewName supplies the scene.
 */
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupConfirmation;
using System;

namespace Rummy.Interface.PopupConfirmation
{
    [Singleton]
    public class ControllerPopupMessage : ControllerCommonPopupMessage
    {
        [Inject]
        public ControllerPopupMessage(IGuiService guiService) : base(guiService)
        {
        }

        //Overriden methods from GuiPopupController
        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupMessage;
        }
    }
}
