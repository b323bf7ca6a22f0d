/*
 * Connects an NGUI input field to two callbacks. Awake replaces the field's onSubmit and onChange
 * lists with delegates to OnInputSubmit and OnInputChange. Submitting requires the submit
 * callback, passes it the current value and then clears the field. Changes reach their callback
 * only when one is set and the value is non-empty.
 */
using BranoVex.Interface.Element;
using BranoVex.Util.Precondition;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UILabel))]
    [RequireComponent(typeof(UIInput))]
    public sealed class NGUIElementInputLabel : GuiElement, IElementInputLabel
    {
        private UIInput Widget;
        private UILabel Label;

        public Action<string> TextInputSubmitEvent { get; set; }

        public Action<string> TextInputChangeEvent { get; set; }

        public void ClearInput()
        {
            this.Widget.value = string.Empty;
        }

        public void OnInputChange()
        {
            // Empty values, such as after a clear, are filtered out, so the change callback never
            // receives an empty string.
            if(TextInputChangeEvent != null && !string.IsNullOrEmpty(this.Widget.value))
            {
                TextInputChangeEvent.Invoke(this.Widget.value);
            }
        }

        public void OnInputSubmit()
        {
            Preconditions.CheckArgument(this.TextInputSubmitEvent != null, "You need to set up text input callback first!");
            TextInputSubmitEvent.Invoke(this.Widget.value);
            // Cleared after the callback, so the callback receives the submitted text first.
            this.Widget.value = string.Empty;
        }

        protected override void Awake()
        {
            base.Awake();
            this.Widget = GetComponent<UIInput>();

            this.Widget.onSubmit = new List<EventDelegate>();
            this.Widget.onSubmit.Add(new EventDelegate(() =>
            {
                this.OnInputSubmit();
            }));

            this.Widget.onChange = new List<EventDelegate>();
            this.Widget.onChange.Add(new EventDelegate(() =>
            {
                this.OnInputChange();
            }));
        }
    }
}
