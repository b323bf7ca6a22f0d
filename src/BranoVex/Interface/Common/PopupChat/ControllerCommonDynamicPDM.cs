/*
 * Pooled list item for a predefined chat message. Its label holds the message text, and tapping
 * the item sends that text through the chat service and closes the chat popup. It records its
 * creation time so the list can order items newest first, and SetWidth resizes its button sprite.
 */
using System;
using BranoVex.Audio;
using BranoVex.Chat;
using BranoVex.Data;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using BranoVex.Player;
using BranoVex.Util;
using Rummy.Interface;
using Rummy.Interface.Views;
using UnityEngine;

namespace BranoVex.Interface.Common.PopupChat {
  public class ControllerCommonDynamicPDM : GuiPooledDynamicController {
    private readonly IServiceChat serviceChat;
    /// <summary>
    /// Captured once per instance in DateTime.Now ticks; ControllerCommonListPDM sorts on it.
    /// </summary>
    private readonly long createdTime = DateTime.Now.Ticks;
    public ControllerCommonDynamicPDM(IGuiService guiService, IServiceChat serviceChat,
        GuiView view) : base(guiService, view) {
      this.serviceChat = serviceChat;
    }

    public long CreatedTime {
      get { return createdTime; }
    }

    /// <summary>
    /// Looks the label element up again on every access rather than caching it.
    /// </summary>
    private IElementLabel label {
      get {
        return View.GetElement<IElementLabel>(ElementsDynamicItemPDM.ElementLabelPDM);
      }
    }

    public string Text {
      private get {
        return label.GetText();
      }
      set {
        label.SetText(value);
      }
    }

    protected override void OnSetupInterface() {
      View.GetElement<IElementButton>(ElementsDynamicItemPDM.ElementButtonPDM).Register(OnClick);
    }

    /// <summary>
    /// Only the width varies; the sprite height is always set to 124.
    /// </summary>
    public void SetWidth(int width){
      View.GetElement(ElementsDynamicItemPDM.ElementButtonPDM).transform.GetComponent<UISprite>()
          .SetDimensions(width, 124);
    }

    /// <summary>
    /// Sends the text currently shown on the label, so Text must have been set before the item is
    /// clicked.
    /// </summary>
    private void OnClick(GuiElement el) { 
      serviceChat.SendMessage(Text);
      GuiService.ClosePopup<ControllerCommonPopupChat>();
    }
  }
}
