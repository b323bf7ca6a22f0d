/*
 * Declares an element whose settable TextInputEvent callback receives the entered text as a
 * string.
 */
using System;

namespace BranoVex.Interface.Element
{
    public interface IElementInputButton : IGuiElement
    {
        Action<string> TextInputEvent { get; set; }
    }
}
