/*
 * Base for elements that wrap one NGUI widget of type T on the same object. The widget is fetched
 * on first use and then cached. Most setters follow their change with MarkAsChanged so that NGUI
 * rebuilds the widget's geometry. AddDepth only changes the depth value.
 */
using BranoVex.Interface.Element;

namespace BranoVex.Interface.NGUI
{
    public abstract class NGUIElementBaseWidget<T> : GuiElement, IElementWidget where T : UIWidget
    {
        private T widget;

        protected NGUIElementBaseWidget() { }

        protected T Widget
        {
            get { return widget ?? (widget = GetComponent<T>()); }
        }

        /// <summary>
        /// Reads the depth through Widget, so the widget is fetched on first use.
        /// </summary>
        public int Depth
        {
            get { return Widget.depth; }
        }

        public void SetDimension(int width, int height)
        {
            Widget.SetDimensions(width, height);
            Widget.MarkAsChanged();
        }

        public void SetDimensionWidth(int width)
        {
            // Keeps the current height; localSize is a float vector, so the kept side is truncated
            // to int, e.g. 120.7 becomes 120.
            var wHeight = Widget.localSize;
            Widget.SetDimensions(width, (int)wHeight.y);
            Widget.MarkAsChanged();
        }

        public void SetDimensionHeight(int height)
        {
            // Same as the width setter, keeping the truncated current width.
            var wWidth = Widget.localSize;
            Widget.SetDimensions((int)wWidth.x, height);
            Widget.MarkAsChanged();
        }

        public void AddDepth(int value)
        {
            Widget.depth += value;
        }

        public void SetAlpha(float value)
        {
            Widget.alpha = value;
            Widget.MarkAsChanged();
        }
    }
}
