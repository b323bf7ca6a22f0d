/*
 * A pool manager for leaderboard rows. SpawnItem returns a cloned row with no data bound, so
 * callers fill it through UpdateEntry or UpdateMyEntry. The GUI and image services are kept for
 * subclasses.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Image;
using BranoVex.Interface.Common.PopupLeaderboard;
using BranoVex.Interface.PoolManager;

namespace BranoVex.Interface.Common.PopupLeaderboard {
    public abstract class PoolManagerLeaderboard<T> : PooledDynamicControllerManager<T> where T : ControllerCommonDynamicLeaderboard {
        protected readonly IGuiService GuiService;
        protected readonly IServiceImage ServiceImage;

        public PoolManagerLeaderboard( IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService, IServiceImage serviceImage )
            : base( mappedGameDataManager, tweenFactory ) {
            GuiService = guiService;
            ServiceImage = serviceImage;
        }

        public T SpawnItem() {
            return CloneController();
        }
    }
}
