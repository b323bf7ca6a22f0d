/*
 * A pool of invite-friend row controllers whose SpawnItem hands out clones without further setup.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Element;
using BranoVex.Interface.PoolManager;
using BranoVex.Friend;

namespace BranoVex.Interface.Common.PopupPlayWithFriend
{
    public abstract class PoolManagerInviteFriend<T> : PooledDynamicControllerManager<T> where T:ControllerCommonDynamicInviteFriend
    {
        protected readonly IGuiService GuiService;

        public PoolManagerInviteFriend(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService) : base(mappedGameDataManager, tweenFactory)
        {
            this.GuiService = guiService;
        }
        /// <summary>
        /// Unlike the play-with-friend pool, the clone gets no data or reset here. Callers must
        /// prepare it themselves.
        /// </summary>
        public T SpawnItem()
        {
            return CloneController();
        }
    }
}
