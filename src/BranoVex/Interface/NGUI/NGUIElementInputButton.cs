/*
 * Opens the touch-screen keyboard when the button is clicked and passes the finished text to
 * TextInputEvent. Awake replaces the button's onClick list with OnClickButton. That method
 * requires the callback to be set, opens the keyboard and marks it as open. FixedUpdate then polls
 * the keyboard on each physics step until it reports done or canceled.
 */
using BranoVex.Interface.Element;
using BranoVex.Util.Extension;
using BranoVex.Util.Precondition;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(UIButton))]
    public sealed class NGUIElementInputButton : GuiElement, IElementInputButton
    {
        private UIButton Widget;

        public Action<string> TextInputEvent { get; set; }

        private bool isKeyboardOpen = false;
        private TouchScreenKeyboard keyboard;

        private void FixedUpdate()
        {
            if(isKeyboardOpen)
            {
                if(this.keyboard.done)
                {
                    // On done, the text goes through IfNotEmpty before reaching TextInputEvent; in
                    // both branches the flag is cleared, so polling stops.
                    this.keyboard.text.IfNotEmpty(() => { this.TextInputEvent(this.keyboard.text); });
                    isKeyboardOpen = false;
                }
                else if(this.keyboard.wasCanceled)
                {
                    isKeyboardOpen = false;
                }

            }
        }

        private void OnClickButton()
        {
            Preconditions.CheckArgument(this.TextInputEvent != null, "You need to set up text input callback first!");

            // Opens with an empty starting text and a placeholder; a second click replaces the
            // keyboard reference that FixedUpdate polls.
            this.keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false, "Type here");
            this.isKeyboardOpen = true;
        }

        protected override void Awake()
        {
            base.Awake();

            this.Widget = GetComponent<UIButton>();

            this.Widget.onClick = new List<EventDelegate>();
            this.Widget.onClick.Add(new EventDelegate(this.OnClickButton));

        }
    }
}
