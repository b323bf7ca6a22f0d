/*
 * Declares a text input element with settable submit and change callbacks that take strings. It
 * can also clear its input and trigger a submit directly.
 */
using System;

namespace BranoVex.Interface.Element
{
    public interface IElementInputLabel : IGuiElement
    {
        Action<string> TextInputSubmitEvent { get; set; }
        Action<string> TextInputChangeEvent { get; set; }

        void ClearInput();
        void OnInputSubmit();
    }
}
