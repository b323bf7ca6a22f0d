/*
 * Abstract popup for table chat combined with a scrollable list of PDM entries. SetupInterface
 * subscribes to the two inputs, builds the PDM list and fills it from serviceChat through poolPDM.
 * Received chat lines build up in MessageList and are drawn into Message only while the popup is
 * enabled; OnEnabled redraws whatever arrived while it was hidden. Submitting chat text sends it
 * through serviceChat and closes the popup. New PDM text is stored in the service and appended to
 * the list as a spawned controller.
 */
using System.Text;
using BranoVex.Chat;
using BranoVex.Chat.Event;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Common.PopupChat
{
    public abstract class ControllerCommonPopupChat : GuiPopupController
    {
        /// <summary>
        /// Supplies a controller for each PDM entry, both for the initial load and for entries
        /// added later.
        /// </summary>
        private readonly PoolManagerPDM poolPDM;
        private readonly IServiceChat serviceChat;

        public ControllerCommonPopupChat(IGuiService guiService, IServiceChat serviceChat, PoolManagerPDM poolPDM)
            : base(guiService)
        {
            this.poolPDM = poolPDM;
            this.serviceChat = serviceChat;
        }
        
        protected abstract IElementLabel Message { get; }
        protected abstract IElementInputLabel InputChat { get; }
        protected abstract IElementInputButton InputPDM { get; }
        protected abstract IElementScroll ScrollTextMessage { get; }
        protected abstract IElementScroll ScrollPDM { get; }
        protected abstract UIPanel PanelPDM { get; }
        protected abstract System.Enum EnumSend();
        protected abstract System.Enum EnumCancel();

        protected override void SetupInterface()
        {
            InputPDM.TextInputEvent += HandleInputPDM;
            InputChat.TextInputSubmitEvent += HandleInputChat;
            // listPDM is created here, so HandleInputPDM and LoadPDM rely on SetupInterface having
            // run first.
            listPDM = new ControllerCommonListPDM(ScrollPDM);
            listPDM.Initialize();
            LoadPDM();
        }

        protected override void OnEnabled()
        {
            // Messages received while disabled are only appended to MessageList, so enabling
            // redraws the full history.
            Message.SetText(MessageList);
            ScrollTextMessage.ResetPosition();
        }

        protected override void RegisterClickHandler()
        {
            View.GetElement<IElementButton>(EnumSend()).Register(OnClickSend, false);
            View.GetElement<IElementButton>(EnumCancel()).Register(OnClickCancel, false);
        }

        void OnClickSend(GuiElement el)
        {
            // The message itself is sent in HandleInputChat, which is subscribed to the input's
            // submit event.
            InputChat.OnInputSubmit();
        }

        void HandleInputChat(string text)
        {
            serviceChat.SendMessage(text);
            // Closes the popup after sending; null is passed because no element was clicked.
            OnClickCancel(null);
        }

        [EventListener]
        protected void HandleReceiveMessage(EventMessageChatReceive evt)
        {
            // Prefixes the line with the seat's player name, e.g. seat 2 named "P2" sending "hi"
            // gives "P2: hi".
            var message = string.Format("{0}: {1}", serviceChat.GetPlayerName(evt.SeatId), evt.Message);
            MessageList.AppendLine(message);
            // While hidden the label is left alone; OnEnabled picks up the new line later.
            if (Enabled)
            {
                Message.SetText(MessageList);
                ScrollTextMessage.ResetPosition();
            }
        }

        [EventListener]
        protected void OnLeaveTable(Rummy.GameTable.Event.EventTableJoined evt)
        {
            MessageList = new StringBuilder();
        }

        void HandleInputPDM(string text)
        {
            serviceChat.AddPDM(text);
            var pdm = poolPDM.Spawn(text);
            // The item is sized 200 wider than the panel, e.g. a 400-wide panel gives 600.
            pdm.SetWidth((int) PanelPDM.width + 200);
            listPDM.AddItems(pdm);
            // Grid and scroll position are refreshed after the add so the new entry is laid out.
            ScrollPDM.UpdateGrid();
            ScrollPDM.UpdateScrollPosition();
        }

        void LoadPDM()
        {
            // Clearing first keeps a reload from duplicating entries.
            listPDM.Clear();
            var pdms = serviceChat.PDMs;
            var controllers = new ControllerCommonDynamicPDM[pdms.Length];

            for (int i = 0; i < pdms.Length; i++)
            {
                var pdm = poolPDM.Spawn(pdms[i]);
                pdm.SetWidth((int)PanelPDM.width + 200);
                controllers[i] = pdm;
            }
            // All stored PDMs are spawned first and then added in a single call.
            listPDM.AddItems(controllers);
            ScrollPDM.ResetGridTransform();
            ScrollPDM.ResetPosition();
        }

        private ControllerCommonListPDM listPDM;
        /// <summary>
        /// Holds the whole chat history for the current table; the table-joined event replaces it
        /// with an empty builder.
        /// </summary>
        private StringBuilder MessageList = new StringBuilder();
    }
}
