/*
 * Declares a button element that exposes its UIButton and UIWidget and can be set up, cleared and
 * enabled or disabled. Callers register and unregister callbacks that receive a GuiElement, and
 * removeAfterFired defaults to false.
 */
using System;
using UnityEngine;

namespace BranoVex.Interface.Element
{
    public interface IElementButton : IGuiElement
    {
        UIButton Button { get; }
        UIWidget Widget { get; }

        void Clear();
        void SetupButton();
        void SetEnabled(bool enabled);

        void Unregister(Action<GuiElement> callback);
        void Register(Action<GuiElement> callback, bool removeAfterFired = false);
    }
}
