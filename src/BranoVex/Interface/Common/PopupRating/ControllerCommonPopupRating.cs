/*
 * An abstract rate-the-game popup. Tint and cancel close it. "Later" closes it and asks the rate
 * service for a reminder. "Love now" closes it and opens the rating page.
 */
using System;
using BranoVex.Rate;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupRating
{
    public abstract class ControllerCommonPopupRating : GuiPopupController
    {
        private readonly IServiceRate serviceRate;

        protected abstract Enum EnumButtonTint();
        protected abstract Enum EnumButtonLater();
        protected abstract Enum EnumButtonCancel();
        protected abstract Enum EnumButtonLoveNow();

        public ControllerCommonPopupRating(IGuiService guiService, IServiceRate serviceRate) : base(guiService)
        {
            this.serviceRate = serviceRate;
        }
        protected override void RegisterClickHandler()
        {
            View.GetElement<IElementButton>(EnumButtonTint()).Register(OnClickCancel);
            View.GetElement<IElementButton>(EnumButtonCancel()).Register(OnClickCancel);
            View.GetElement<IElementButton>(EnumButtonLater()).Register(OnClickLater);
            View.GetElement<IElementButton>(EnumButtonLoveNow()).Register(OnClickRateNow);
        }
        /// <summary>
        /// Only forwards to the base close behaviour.
        /// </summary>
        protected override void OnClickCancel(GuiElement element)
        {
            base.OnClickCancel(element);
        }
        private void OnClickLater(GuiElement el)
        {
            // The popup is closed first, then the rate service is called.
            OnClickCancel(el);
            serviceRate.RemindLater();
        }
        private void OnClickRateNow(GuiElement el)
        {
            OnClickCancel(el);

            serviceRate.OpenRatePage();
        }
    }
}
