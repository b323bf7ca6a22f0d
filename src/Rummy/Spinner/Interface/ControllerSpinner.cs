/*
 * Spinner controller that only names the common spinner view; the base class holds its behaviour.
 */
namespace Rummy.Spinner.Interface
{
    using System;
    using CmnTools.Suice;
    using Rummy.Interface;
    using BranoVex.Interface;
    using BranoVex.Interface.Common.Spinner;

    [Singleton]
    public class ControllerSpinner : ControllerCommonSpinner
    {
        [Inject]
        public ControllerSpinner(IGuiService guiService) : base(guiService)
        {
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonSpinner;
        }
    }
}
