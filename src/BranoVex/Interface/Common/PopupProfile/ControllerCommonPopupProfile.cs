/*
 * An abstract player profile popup. Subclasses provide the labels, image, progress bar, friend
 * buttons and the add and remove handlers. This base only wires the tint and cancel buttons to
 * close the popup and hands the two friend buttons to a switch element.
 */
using System;
using BranoVex.Interface.Element;

namespace BranoVex.Interface.Common.PopupProfile
{
    public abstract class ControllerCommonPopupProfile : GuiPopupController
    {
		protected abstract IGuiElement GroupCurrency{ get; }
        protected abstract IElementTexture PlayerImage{ get;}
        protected abstract IElementSlider ProgressBar{ get;}
        protected abstract IElementLabel LabelChip{ get;}
        protected abstract IElementLabel LabelLevel{ get;}
        protected abstract IElementLabel LabelStatus{ get;}
        protected abstract IElementLabel LabelPlayerSince{ get;}
        protected abstract IElementLabel LabelPlayerName{ get;}
        protected abstract IElementLabel LabelHandsWon{ get;}
        protected abstract IElementLabel LabelBiggestPotWin{ get;}
        protected abstract IElementLabel LabelHighestChipLevel{ get;}
        protected abstract IElementButton ButtonAddFriend{ get;}
        protected abstract IElementButton ButtonRemoveFriend{ get;}
        protected abstract IElementSwitchButton SwitchButtonFriend{ get;}

        protected abstract Enum EnumTint();
        protected abstract Enum EnumCancel();

        protected abstract void OnClickAddFriend(GuiElement el);
        protected abstract void OnClickRemoveFriend(GuiElement el);

        public ControllerCommonPopupProfile(IGuiService guiService) : base(guiService)
        {

        }
        protected override void RegisterClickHandler()
        {
            View.GetElement<IElementButton>(EnumTint()).Register(OnClickCancel);
            View.GetElement<IElementButton>(EnumCancel()).Register(OnClickCancel);
            // The add and remove buttons are registered through SwitchButtonFriend rather than
            // with Register directly. That switch element therefore owns their click wiring.
            SwitchButtonFriend.RegisterButton(ButtonAddFriend, OnClickAddFriend, false);
            SwitchButtonFriend.RegisterButton(ButtonRemoveFriend, OnClickRemoveFriend, false);
        }
    }
}
