/*
 * Binds the shared how-to-play popup to this game's view and closes it when the game table reports
 * being disabled.
 */
using System;
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupHowToPlay;
using Rummy.GameTable.Interface;
using Rummy.Interface;

namespace Rummy.PopupHowToPlay.Interface
{
    [Singleton]
    public class ControllerPopupHowToPlay : ControllerCommonPopupHowToPlay
    {
        private readonly ControllerGameTable controllerGameTable;

        [Inject]
        public ControllerPopupHowToPlay(IGuiService guiService, ControllerGameTable controllerGameTable) : base(guiService)
        {
            this.controllerGameTable = controllerGameTable;
        }

        protected override void SetupInterface()
        {
            // Registered during interface setup. The Enabled check skips closing a popup that is
            // already hidden.
            controllerGameTable.RegisterDisabledEvent(() =>
                                                      {
                                                          if (Enabled)
                                                          {
                                                              Disable();
                                                          }
                                                      });
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupHowToPlay;
        }
    }
}
