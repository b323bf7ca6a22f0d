/*
 * Pool manager for invite-friend rows. Its pooled items carry the PooledInviteFriend tag, and it
 * builds each row with only the GUI service and the row's view.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupPlayWithFriend;
using CmnTools.Suice;

namespace Rummy.PopupPlayWithFriend.Interface
{
    [Singleton]
    public class ItemInviteFriend : PoolManagerInviteFriend<ControllerDynamicInviteFriend>
    {
        const string TAG = "PooledInviteFriend";

        [Inject]
        public ItemInviteFriend(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService)
            : base(mappedGameDataManager, tweenFactory, guiService) {
        }

        protected override string GetPooledItemTag() {
            return TAG;
        }

        /// <summary>
        /// Only the GUI service goes in, since the row adds nothing to its base.
        /// </summary>
        protected override ControllerDynamicInviteFriend InstantiateController(GuiView prefabView)
        {
            return new ControllerDynamicInviteFriend(GuiService, prefabView);
        }

    }
}
