/*
 * A base in-game menu popup. Tint and cancel close it. Every other button first closes the menu
 * through OnClickCancel, then opens its destination: settings, how-to-play, the chip store or a
 * notice. Returning to the lobby is left to subclasses.
 */
using BranoVex.Data;
using BranoVex.Interface.Common.PopupConfirmation;
using BranoVex.Interface.Common.PopupHowToPlay;
using BranoVex.Interface.Common.PopupIAP;
using BranoVex.Interface.Common.PopupSetting;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Tapjoy;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupMenu {
    public abstract class ControllerCommonPopupMenu : GuiPopupController {

        public ControllerCommonPopupMenu( IGuiService guiService )
            : base( guiService ) {
        }

        /// <summary>
        /// Seven buttons are bound, and tint and cancel share the cancel handler.
        /// </summary>
        protected override void RegisterClickHandler() {
            View.GetElement<IElementButton>( ElementsViewCommonPopupMenu.ElementButtonTint ).Register( OnClickCancel, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupMenu.ElementButtonCancel ).Register( OnClickCancel, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupMenu.ElementButtonSettings ).Register( OnClickSettings, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupMenu.ElementButtonHowToPlay ).Register( OnClickHowToPlay, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupMenu.ElementButtonBuyChips ).Register( OnClickBuyChips, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupMenu.ElementButtonEarnChips ).Register( OnClickEarnChips, false );
            View.GetElement<IElementButton>( ElementsViewCommonPopupMenu.ElementButtonBackToLobby ).Register( OnClickBackToLobby, false );
        }

        /// <summary>
        /// Left abstract, so each subclass decides how leaving for the lobby is handled.
        /// </summary>
        protected abstract void OnClickBackToLobby( GuiElement el );

        private void OnClickHowToPlay( GuiElement el ) {
            OnClickCancel( el );
            GuiService.OpenPopup<ControllerCommonPopupHowToPlay>( null, false, true );
        }

        private void OnClickSettings( GuiElement el ) {
            OnClickCancel( el );
            GuiService.OpenPopup<ControllerCommonPopupSetting>();
        }

        /// <summary>
        /// Earning chips is not offered here. The button only shows a closable message whose title,
        /// text and confirm label come from localization keys.
        /// </summary>
        private void OnClickEarnChips( GuiElement el ) {
            OnClickCancel( el );
            GuiService.ShowGenericPopup( new PopupCommonMessageData {
                Closable = true,
                ConfirmButton = GameDataKeyHelper.ToLocalizationText( GameDataKey.ButtonOk ),
                Message = GameDataKeyHelper.ToLocalizationText( GameDataKey.Tapjoy_DisabledMessage ),
                Title = GameDataKeyHelper.ToLocalizationText( GameDataKey.Tapjoy_DisabledTitle ),
            } );
        }

        private void OnClickBuyChips( GuiElement el ) {
            OnClickCancel( el );
            GuiService.OpenPopup<ControllerCommonPopupIAP>();
        }
    }
}
