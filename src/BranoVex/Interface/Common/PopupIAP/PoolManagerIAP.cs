/*
 * A pool manager for in-app product entries. SpawnItem clones a pooled entry and binds it to a
 * product before returning it, which renders the entry and subscribes it to that product's
 * updates.
 */
using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.InAppPurchase;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.PoolManager;

namespace BranoVex.Interface.Common.PopupIAP {
    public abstract class PoolManagerIAP<T> : PooledDynamicControllerManager<T> where T : ControllerCommonDynamicIAP {
        protected IGuiService GuiService;

        public PoolManagerIAP( IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService )
            : base( mappedGameDataManager, tweenFactory ) {
            GuiService = guiService;
        }

        public T SpawnItem( DataContainer<AppProduct> appProduct ) {
            T item = CloneController();
            item.UpdateAppProduct( appProduct );
            return item;
        }
    }
}
