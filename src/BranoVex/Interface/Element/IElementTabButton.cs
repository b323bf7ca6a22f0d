/*
 * Declares a tab group that selects one button as the active tab and registers per-tab GuiElement
 * callbacks. The ImplementedBy attribute names NGUIElementTabButton as its implementing type.
 */
using System;
using CmnTools.Suice;

namespace BranoVex.Interface.Element
{
    [ImplementedBy(typeof(BranoVex.Interface.NGUI.NGUIElementTabButton))]
    public interface IElementTabButton : IGuiElement
    {
        void SelectTab(IElementButton tab);

        void RegisterTab(IElementButton tab, Action<GuiElement> callback, bool removeAfterFired = false);
        void UnregisterTab(IElementButton tab, Action<GuiElement> callback);
    }
}
