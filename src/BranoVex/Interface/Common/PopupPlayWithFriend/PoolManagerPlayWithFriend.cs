/*
 * A pool of play-with-friend row controllers. It hands out clones already bound to a given friend.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Element;
using BranoVex.Interface.PoolManager;
using BranoVex.Friend;

namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public abstract class PoolManagerPlayWithFriend : PooledDynamicControllerManager<ControllerCommonDynamicPlayWithFriend>
    {
        protected readonly IGuiService GuiService;

        public PoolManagerPlayWithFriend(IMappedGameDataManager mappedGameDataManager,
                                         ITweenFactory tweenFactory,
                                         IGuiService guiService)
            : base(mappedGameDataManager, tweenFactory)
        {
            this.GuiService = guiService;
        }
        /// <summary>
        /// Initialize runs before the row is returned. The caller therefore receives a row showing
        /// the friend's name and online state with its selection cleared, while the picture may
        /// still be loading.
        /// </summary>
        public ControllerCommonDynamicPlayWithFriend SpawnItem(FriendData friendData)
        {
            var newItem = CloneController();
            newItem.Initialize(friendData);
            return newItem;
        }
    }
}
