/*
 * Adapts the common chat popup to this game's chat view and to the game table. The base
 * ControllerCommonPopupChat receives the GUI service, the chat service and the ItemPDM pool; this
 * class supplies the view elements and button ids it works with, each looked up from View through
 * ElementsViewCommonPopupChat keys. During interface setup it also hooks the game table so the
 * popup closes when the table is disabled.
 */
using CmnTools.Suice;
using BranoVex.Chat;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupChat;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using Rummy.GameTable.Interface;
using Rummy.Interface;
using System;

namespace Rummy.PopupChat.Interface
{
    [Singleton]
    public class ControllerPopupChat : ControllerCommonPopupChat
    {
        private readonly ControllerGameTable controllerGameTable;

        [Inject]
        public ControllerPopupChat(IGuiService guiService,
                                   IServiceChat serviceChat,
                                   ItemPDM poolPDM,
                                   ControllerGameTable controllerGameTable)
            : base(guiService, serviceChat, poolPDM)
        {
            this.controllerGameTable = controllerGameTable;
        }

        //Class members
        protected override BranoVex.Interface.Element.IElementLabel Message
        {
            // Looked up from View on every access rather than cached, as are the other element
            // properties below.
            get
            {
                return View.GetElement<IElementLabel>(ElementsViewCommonPopupChat.ElementTextMessage);
            }
        }

        protected override IElementScroll ScrollPDM
        {
            get
            {
                return View.GetElement<IElementScroll>(ElementsViewCommonPopupChat.ElementScrollPDM);
            }
        }

        protected override BranoVex.Interface.Element.IElementInputLabel InputChat
        {
            get
            {
                return View.GetElement<IElementInputLabel>(ElementsViewCommonPopupChat.ElementChatInput);
            }
        }

        protected override IElementInputButton InputPDM
        {
            get
            {
                return View.GetElement<IElementInputButton>(ElementsViewCommonPopupChat.ElementButtonAddPDM);
            }
        }

        protected override IElementScroll ScrollTextMessage
        {
            get
            {
                return View.GetElement<IElementScroll>(ElementsViewCommonPopupChat.ElementScrollTextMessage);
            }

        }

        protected override UIPanel PanelPDM
        {
            get
            {
                // The PDM panel is the UIPanel on the same object as the PDM scroll element, found
                // through ScrollPDM on each access.
                return ScrollPDM.transform.GetComponent<UIPanel>();
            }
        }

        protected override void SetupInterface()
        {
            base.SetupInterface();
            // The callback closes the popup whenever the game table reports being disabled; the
            // Enabled check skips Disable when the popup is already closed.
            controllerGameTable.RegisterDisabledEvent(() =>
            {
                if (Enabled)
                {
                    Disable();
                }
            });
        }

        /// <summary>
        /// Ids of the cancel and send buttons, returned as Enum values for the base class to use.
        /// </summary>
        protected override Enum EnumCancel()
        {
            return ElementsViewCommonPopupChat.ElementButtonCancel;
        }

        protected override Enum EnumSend()
        {
            return ElementsViewCommonPopupChat.ElementButtonSend;
        }

        //Overriden methods from GuiPopupController
        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupChat;
        }
    }
}
