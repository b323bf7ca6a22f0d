/*
 * Sets the value of the NGUI slider on the same object, which Awake fetches; the value is passed
 * through unchanged.
 */
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UISlider))]
    public sealed class NGUIElementSlider : GuiElement, IElementSlider
    {
        private UISlider widget;

        public void SetValue(float value)
        {
            widget.value = value;
        }
        
        protected override void Awake()
        {
            base.Awake();
            widget = GetComponent<UISlider>();
        }
    }
}
