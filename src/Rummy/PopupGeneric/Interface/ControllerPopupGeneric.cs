/*
 * Binds the shared generic popup controller to this game's generic popup view and passes the
 * injected popup service to the base class.
 */
using System;
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Interface.PopupGeneric;
using Rummy.Interface;
using Rummy.Interface.Views;

namespace Rummy.PopupGeneric.Interface
{
    [Singleton]
    public class ControllerPopupGeneric : ControllerCommonPopupGeneric
    {
        [Inject]
        public ControllerPopupGeneric(IGuiService guiService, IServicePopupGeneric servicePopupGeneric) : base(guiService, servicePopupGeneric)
        {
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupGeneric;
        }
    }
}
