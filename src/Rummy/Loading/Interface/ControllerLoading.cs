/*
 * Provides the game's loading screen on top of ControllerCommonLoading by pointing the base's
 * abstract element hooks at the common loading view's label cycle, loading bar and spinner. Each
 * getter looks its element up on View at every access rather than caching it. AddLabelCycleKeys
 * fills the cycling label with four spinner message keys, and GetViewName tells the base to use
 * the ViewCommonLoading scene.
 */
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Network;
using Rummy.Interface;
using BranoVex.CommonInterface;

namespace Rummy.Loading.Interface
{
    [Singleton]
    public class ControllerLoading : ControllerCommonLoading, InitializeDependency
    {
        protected override BranoVex.Interface.Element.IElementLabelCycle ElementLabelCycle
        {
            // Fetched from View at each access, so it is valid only while the view exists.
            get { return View.GetElement<BranoVex.Interface.Element.IElementLabelCycle>(BranoVex.Interface.Views.ElementsViewCommonLoading.ElementLabelCycle);}
        }

        protected override BranoVex.Interface.IGuiElement ElementLoadingBar
        {
            get { return View.GetElement(BranoVex.Interface.Views.ElementsViewCommonLoading.ElementLoadingBar);}
        }

        protected override BranoVex.Interface.IGuiElement ElementSpinner
        {
            get { return View.GetElement(BranoVex.Interface.Views.ElementsViewCommonLoading.ElementSpinner);}
        }

        [Inject]
        public ControllerLoading (IGuiService guiService,
            UnityTaskManager taskManager, BranoVex.Audio.IServiceAudio serviceAudio,
            ReconnectionService reconnection)
            : base(guiService, taskManager, serviceAudio, reconnection)
        {
        }

        protected override void AddLabelCycleKeys()
        {
            // The four keys are added in order, Message1 to Message4, which is the order the label
            // cycle receives them.
            ElementLabelCycle.AddKey (BranoVex.Interface.Views.GameDataKey.ViewCommonLoading_SpinnerCycle_Message1);
            ElementLabelCycle.AddKey (BranoVex.Interface.Views.GameDataKey.ViewCommonLoading_SpinnerCycle_Message2);
            ElementLabelCycle.AddKey (BranoVex.Interface.Views.GameDataKey.ViewCommonLoading_SpinnerCycle_Message3);
            ElementLabelCycle.AddKey (BranoVex.Interface.Views.GameDataKey.ViewCommonLoading_SpinnerCycle_Message4);
        }

        public override System.Enum GetViewName ()
        {
            return SceneNames.ViewCommonLoading;
        }
    }
}
