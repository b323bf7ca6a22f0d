/*
 * Sets the draw depth of the NGUI panel on the same object, which Awake fetches.
 */
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.NGUI
{
    [RequireComponent(typeof(UIPanel))]
    public sealed class NGUIElementPanel : GuiElement, IElementPanel
    {
        private UIPanel widget;
        
        protected override void Awake()
        {
            base.Awake();
            this.widget = GetComponent<UIPanel>();
        }

        public void SetDepth(int depth)
        {
            widget.depth = depth;
        }
    }
}
