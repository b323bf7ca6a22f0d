/*
 * Declares a group of buttons where one is selected and each button can have GuiElement callbacks
 * registered or unregistered, optionally one-shot.
 */
using System;

namespace BranoVex.Interface.Element
{
    public interface IElementSwitchButton : IGuiElement
    {
        void SelectButton(IElementButton button);

        void UnregisterButton(IElementButton tab, Action<GuiElement> callback);
        void RegisterButton(IElementButton tab, Action<GuiElement> callback, bool removeAfterFired = false);
    }
}
