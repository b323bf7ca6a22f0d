/*
 * Pool of PDM list items. Spawn takes a controller from the base pool's CloneController and sets
 * its text, and InstantiateController tells the base how to build a new controller from the prefab
 * view with this manager's services.
 */
using BranoVex.Animation.Tween;
using BranoVex.Chat;
using BranoVex.Data;
using BranoVex.Interface.PoolManager;

namespace BranoVex.Interface.Common.PopupChat
{
    public abstract class PoolManagerPDM : PooledDynamicControllerManager<ControllerCommonDynamicPDM>
    {
        private readonly IGuiService guiService;
        private readonly IServiceChat serviceChat;

        public PoolManagerPDM(IGuiService guiService, IServiceChat serviceChat, IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory) : base(mappedGameDataManager, tweenFactory)
        {
            this.guiService = guiService;
            this.serviceChat = serviceChat;
        }

        public ControllerCommonDynamicPDM Spawn(string text)
        {
            ControllerCommonDynamicPDM controller = CloneController();
            // Text is set on every spawn so the item always shows the requested entry, whatever
            // the controller held before.
            controller.Text = text;
            return controller;
        }

		protected override ControllerCommonDynamicPDM InstantiateController(GuiView prefabView)
		{
            return new ControllerCommonDynamicPDM(guiService, serviceChat, prefabView);
		}
	}
}
