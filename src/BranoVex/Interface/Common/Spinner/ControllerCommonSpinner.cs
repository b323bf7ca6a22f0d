/*
 * A loading spinner view on the loading interface layer. It starts hidden and, after a status is
 * assigned, hides itself on the first fixed update where that status reports done.
 */
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Util;

namespace BranoVex.Interface.Common.Spinner
{
    public abstract class ControllerCommonSpinner : GuiViewController
    {
        private LoadingStatus loadingStatus;
        public ControllerCommonSpinner(IGuiService guiService) : base(guiService)
        {

        }
        //initialize the interface data/setup interface
        public override void Initialize()
        {
            base.Initialize();
            // Sets the layer before the precached view is set up.
            InterfaceLayerData.Data = InterfaceLayer.LoadingInterface;
            SetupPrecachedView();
        }
        protected override void SetupInterface()
        {
            // The spinner starts disabled. Something else must enable it.
            Disable();
        }

        public void SetLoadingStatus(LoadingStatus loadingStatus)
        {
            this.loadingStatus = loadingStatus;
        }

        [EventDispatcher.EventListener]
        protected void OnFixedUpdate(UnityFixedUpdateEvent fixedUpdateEvent)
        {
            // With no status assigned, the spinner never hides itself. Once a status reports done,
            // it is cleared, so a later show needs a new SetLoadingStatus.
            if (Enabled && loadingStatus != null && loadingStatus.IsDone)
            {
                loadingStatus = null;
                Disable();
            }
        }
    }
}
