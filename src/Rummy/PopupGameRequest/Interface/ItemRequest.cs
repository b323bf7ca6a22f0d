/*
 * Provides the pool of request rows for the popup list and is registered as a singleton. It passes
 * its shared services up to the common pool. In return it supplies what the pool asks for: a
 * ControllerDynamicRequest built around each pooled view, which also receives the game request
 * service, and the tag under which pooled items are kept.
 */
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Data;
using BranoVex.InviteFriend;
using BranoVex.Animation.Tween;
using BranoVex.Interface.Common.PopupGameRequest;
using BranoVex.Image;

namespace Rummy.PopupGameRequest.Interface
{
    [Singleton]
    public class ItemRequest : PoolManagerRequest
    {
        private const string TAG = "PooledRequest";
        private readonly IServiceGameRequest serviceRequest;

        [Inject]
        public ItemRequest(
            IMappedGameDataManager mappedGameDataManager,
            ITweenFactory tweenFactory,
            IGuiService guiService,
            IServiceGameRequest serviceRequest,
            IServiceFriend serviceFriend,
            IServiceImage serviceImage
        ) : base(mappedGameDataManager, tweenFactory, guiService, serviceFriend, serviceImage)
        {
            this.serviceRequest = serviceRequest;
        }

        protected override ControllerCommonDynamicRequest InstantiateController(GuiView prefabView)
        {
            return new ControllerDynamicRequest(GuiService, prefabView, ServiceFriend, serviceRequest, ServiceImage);
        }

        protected override string GetPooledItemTag()
        {
            return TAG;
        }
    }
}
