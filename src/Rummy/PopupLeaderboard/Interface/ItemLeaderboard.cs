/*
 * Pool manager for leaderboard rows. Each row it builds gets the shared GUI and image services and
 * the local player's data. Pooled items are identified by the PooledLeaderboard tag.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Image;
using BranoVex.Interface.Common.PopupLeaderboard;
using BranoVex.Interface;
using CmnTools.Suice;
using Rummy.Player.Model;

namespace Rummy.PopupLeaderboard.Interface
{
    [Singleton]
    public class ItemLeaderboard : PoolManagerLeaderboard<ControllerDynamicLeaderboard>
    {
        const string TAG = "PooledLeaderboard";

        private readonly MyPlayerData myPlayerData;

        [Inject]
        public ItemLeaderboard(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService, IServiceImage serviceImage, MyPlayerData myPlayerData)
            : base(mappedGameDataManager, tweenFactory, guiService, serviceImage)
        {
            this.myPlayerData = myPlayerData;
        }

        protected override string GetPooledItemTag()
        {
            return TAG;
        }

        /// <summary>
        /// Every new row gets the same MyPlayerData, so any row can show the local player's entry.
        /// </summary>
        protected override ControllerDynamicLeaderboard InstantiateController(GuiView prefabView)
        {
            return new ControllerDynamicLeaderboard(GuiService, prefabView, ServiceImage, myPlayerData);
        }
    }
}
