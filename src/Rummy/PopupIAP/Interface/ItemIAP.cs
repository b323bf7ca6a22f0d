using BranoVex.Animation.Tween;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Purchase;
using CmnTools.Suice;

namespace Rummy.PopupIAP.Interface
{
    /// <summary>
    /// Singleton pool for IAP rows; the tag keeps its pooled views apart from other pools.
    /// </summary>
    [Singleton]
    public class ItemIAP : PoolManagerIAP<ControllerDynamicIAP>
    {
        const string TAG = "PooledIAP";

        private IMobilePurchaseService mobilePurchase; // constructor parameter


        [Inject]
        public ItemIAP(IMappedGameDataManager mappedGameDataManager, ITweenFactory tweenFactory, IGuiService guiService, IMobilePurchaseService mobilePurchase)
            : base(mappedGameDataManager, tweenFactory, guiService)
        {
            this.mobilePurchase = mobilePurchase;
        }

        /// <summary>
        /// The one purchase service the rows buy through; the sale popup buys through it too, so a
        /// purchase's receipt is sent and credited once.
        /// </summary>
        public IMobilePurchaseService MobilePurchase
        {
            get { return mobilePurchase; }
        }

        protected override string GetPooledItemTag()
        {
            return TAG;
        }

        protected override ControllerDynamicIAP InstantiateController(GuiView prefabView)
        {
            // Every row built by this pool shares the one injected purchase service.
            return new ControllerDynamicIAP(GuiService, prefabView, mobilePurchase);
        }

    }
}
