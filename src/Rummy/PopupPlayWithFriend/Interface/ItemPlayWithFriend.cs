/*
 * Pool manager for play-with-friend rows. Its pooled items carry the PooledPlayWithFriend tag.
 * Every row it builds gets the same image service and profile service, which the row needs for its
 * info and remove buttons.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Image;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupPlayWithFriend;
using CmnTools.Suice;
using Rummy.PopupProfile;

namespace Rummy.PopupPlayWithFriend.Interface
{
    [Singleton]
    public class ItemPlayWithFriend : PoolManagerPlayWithFriend
    {
        const string TAG = "PooledPlayWithFriend";

        private readonly IServiceImage serviceImage;
        private readonly RummyServiceProfile serviceProfile;

        [Inject]
        public ItemPlayWithFriend(IGuiService guiService, IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IServiceImage serviceImage, RummyServiceProfile serviceProfile)
            : base(mappedGameDataManager, tweenFactory, guiService)
        {
            this.serviceImage = serviceImage;
            this.serviceProfile = serviceProfile;
        }

        /// <summary>
        /// The profile service passed here lets the row request a profile or remove a friend.
        /// </summary>
        protected override ControllerCommonDynamicPlayWithFriend InstantiateController(GuiView prefabView)
        {
            return new ControllerDynamicPlayWithFriend(GuiService, prefabView, serviceImage, serviceProfile);
        }

        protected override string GetPooledItemTag()
        {
            return TAG;
        }

    }
}
