/*
 * Drives the in-app purchase popup. It ties the shared IAP popup logic to this view's chip scroll,
 * back button and view name. Each product row comes from the injected ItemIAP pool. ScrollBuyChip
 * looks the scroll element up on every read. ListBuyChip builds its list controller on first use
 * and keeps it in listBuyChip.
 */
using System;
using CmnTools.Suice;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.InAppPurchase;
using Rummy.Interface;

namespace Rummy.PopupIAP.Interface
{
    [Singleton]
    public class ControllerPopupIAP : ControllerCommonPopupIAP
    {
        /// <summary>
        /// Pool that turns each product into a row controller; SpawnItemIAP hands every product to
        /// it.
        /// </summary>
        private readonly ItemIAP poolIAP; // constructor parameter


        [Inject]
        public ControllerPopupIAP(IGuiService guiService, ItemIAP poolIAP)
            : base(guiService)
        {
            this.poolIAP = poolIAP;
        }


        protected override IElementScroll ScrollBuyChip
        {
            get { return View.GetElement<IElementScroll>(ElementsViewCommonPopupIAP.ElementScrollBuyChip); }
        }

        protected override ControllerCommonListBuyChip ListBuyChip
        {
            get
            {
                // Built only on the first read and reused after that, so the view must already
                // hold the scroll element at that point.
                return listBuyChip ?? (listBuyChip = new ControllerListBuyChip(ScrollBuyChip));
            }
        }


        protected override ControllerCommonDynamicIAP SpawnItemIAP(DataContainer<AppProduct> product)
        {
            return poolIAP.SpawnItem(product);
        }

        protected override Enum EnumBack()
        {
            return ElementsViewCommonPopupIAP.ElementButtonBack;
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupIAP;
        }

    }
}
