/*
 * Popup whose content comes from servicePopupGeneric's ShowPopupEvent. Each event replaces the
 * image and rebuilds the buttons from the packet. Each button is a ControllerGenericButton around
 * a view instantiated from the "GenericButton" resource and parented under the Body element.
 * Buttons from the previous show are disabled and destroyed before new ones are built. The cancel
 * and tint elements close the popup.
 */
using System.Collections.Generic;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using UnityEngine;

namespace BranoVex.Interface.PopupGeneric
{
    public abstract class ControllerCommonPopupGeneric : GuiPopupController
    {
        private readonly IServicePopupGeneric servicePopupGeneric;
        /// <summary>
        /// The button controllers on display; ClearButtons empties the list and destroys their
        /// views.
        /// </summary>
        private List<ControllerGenericButton> buttons = new List<ControllerGenericButton>();
        private IElementTexture image;
        private IGuiElement buttonParent;

        public ControllerCommonPopupGeneric(IGuiService guiService, IServicePopupGeneric servicePopupGeneric)
            : base(guiService)
        {
            this.servicePopupGeneric = servicePopupGeneric;
        }

        protected override void SetupInterface()
        {
            // The handler uses image and buttonParent, which are assigned below in the same
            // method.
            servicePopupGeneric.ShowPopupEvent += OnShowPopupEvent;
            buttonParent = View.GetElement(ElementsViewCommonPopupGeneric.Body);

            image = View.GetElement<IElementTexture>(ElementsViewCommonPopupGeneric.ElementTextureImage);
            View.GetElement<IElementButton>(ElementsViewCommonPopupGeneric.ElementButtonCancel).Register(OnClickCancel, false);
            View.GetElement<IElementButton>(ElementsViewCommonPopupGeneric.ElementButtonTint).Register(OnClickCancel, false);
        }
        
        private void OnShowPopupEvent(Calleza.Packets.GenericPopupInfo popup, Texture texture)
        {
            // Clearing first keeps repeated shows from stacking buttons.
            ClearButtons();

            image.SetTexture(texture);
            image.MakePixelPerfect();
            // One button per entry in the packet, in packet order.
            foreach (var buttonInfo in popup.buttons)
            {
                var button = CloneGenericButton();
                // Parenting resets the view's scale to one and its position to zero under Body,
                // and UpdateButton then offsets the inner button element.
                button.SetParent(buttonParent.transform);
                button.UpdateButton(buttonInfo);
                button.Enable();
                buttons.Add(button);
            }
        }

        private ControllerGenericButton CloneGenericButton()
        {
            // Each call creates a fresh GameObject from the resource prefab. Initialize must run
            // before UpdateButton because it fetches the button and label elements.
            var view = ((GameObject) Object.Instantiate(Resources.Load<GameObject>("GenericButton"))).GetComponent<GuiView>();
            var controller = new ControllerGenericButton(view);
            controller.Initialize();
            return controller;
        }

        private void ClearButtons()
        {
            // Each button is hidden and then its GameObject destroyed; the list is emptied
            // afterwards so no destroyed view stays referenced.
            buttons.ForEach(b =>
            {
                b.Disable();
                b.Destroy();
            });
            buttons.Clear();
        }
    }

    public class ControllerGenericButton
    {
        private readonly GuiView view;
        private IElementButton button;
        private IElementSprite buttonSprite;
        private IElementLabel buttonLabel;

        public ControllerGenericButton(GuiView view)
        {
            this.view = view;
        }

        public void Initialize()
        {
            button = view.GetElement<IElementButton>(ElementsPrefabButton.ElementButtonPopupGeneric);
            buttonLabel = view.GetElement<IElementLabel>(ElementsPrefabButton.ElementLabelPopupGeneric);
        }

        public void UpdateButton(Calleza.Packets.GenericPopupButton buttonInfo)
        {
            // Clearing first means a repeated UpdateButton replaces the link action instead of
            // adding another.
            button.Clear();

            // Only OPEN_URL links get a click action, using the first parameter as the URL; other
            // link types leave the button without a handler.
            if (buttonInfo.link.type == BranoVex.ClientActions.ClientActionLinkType.OPEN_URL)
            {
                button.Register(el =>
                {
                    Application.OpenURL(buttonInfo.link.parameters[0]);
                }, false);
            }

            // Offsets are relative to the view, which SetParent placed at zero.
            button.transform.localPosition = new Vector3(buttonInfo.offsetX, buttonInfo.offsetY);
            buttonLabel.SetText(buttonInfo.text);
            // Text and background colours both come from packed ints decoded by ParseColor.
            buttonLabel.SetColorPlain(ParseColor(buttonInfo.textColor));
            button.Widget.color = ParseColor(buttonInfo.backgroundColor);
            button.Widget.SetDimensions(System.Convert.ToInt32(buttonInfo.width), System.Convert.ToInt32(buttonInfo.height));
        }

        /// <summary>
        /// BitConverter.GetBytes uses the machine's byte order. On little-endian hardware
        /// 0x11223344 yields bytes 44,33,22,11, so r=0x44, g=0x33, b=0x22, a=0x11.
        /// </summary>
        private Color32 ParseColor(int color)
        {
            var bytes = System.BitConverter.GetBytes(color);
            return new Color32(bytes[0], bytes[1], bytes[2], bytes[3]);
        }

        /// <summary>
        /// The scale reset also discards any scale inherited from the prefab's transform.
        /// </summary>
        public void SetParent(Transform transform)
        {
            view.transform.parent = transform;
            view.transform.localScale = Vector3.one;
            view.transform.localPosition = Vector3.zero;
        }

        public void Destroy()
        {
            // Destroys the whole view GameObject; the controller must not be used afterwards.
            Object.Destroy(view.gameObject);
        }

        public void Disable()
        {
            view.gameObject.SetActive(false);
        }

        public void Enable()
        {
            view.gameObject.SetActive(true);
        }
    }
}
