/*
 * Binds the rating popup to the common rating view. The injected rate service goes to the base
 * class, and the overrides give it the element ids of the cancel, later, love-now and
 * background-tint buttons. The view name selects which scene view is used.
 */
namespace Rummy.PopupRating.Interface
{
    using System;
    using CmnTools.Suice;
    using Rummy.Interface;
    using BranoVex.Interface;
    using BranoVex.Interface.Common.PopupRating;
    using BranoVex.Interface.Views;
    using BranoVex.Rate;

    [Singleton]
    public class ControllerPopupRating : ControllerCommonPopupRating
    {
        /// <summary>
        /// The constructor only forwards the GUI and rate services to the base class.
        /// </summary>
        [Inject]
        public ControllerPopupRating(IGuiService guiService, IServiceRate serviceRate) : base(guiService, serviceRate)
        {
        }

        protected override Enum EnumButtonCancel()
        {
            return ElementsViewCommonPopupRating.ElementButtonCancel;
        }

        protected override Enum EnumButtonLater()
        {
            return ElementsViewCommonPopupRating.ElementButtonLater;
        }

        protected override Enum EnumButtonLoveNow()
        {
            return ElementsViewCommonPopupRating.ElementButtonLoveNow;
        }

        protected override Enum EnumButtonTint()
        {
            return ElementsViewCommonPopupRating.ElementButtonTint;
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupRating;
        }
    }
}
